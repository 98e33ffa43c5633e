using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The split's own members, and the task it runs in the base library.
    /// </summary>
    public partial class PartitionManagerSplitPartitionVM
    {
        private const long MiB = 1024 * 1024;
        private PartitionManagerSplitPartUi whatUi;
        private bool resultState;
        private long adjustedSize;

        /// <summary>
        /// The part of the split dialog shown: the confirmation, the running task, the result, or
        /// the offer to retry.
        /// </summary>
        public PartitionManagerSplitPartUi WhatUi
        {
            get => whatUi;
            set
            {
                whatUi = value;
                RaisePropertyChanged(nameof(WhatUi));
                if (value == PartitionManagerSplitPartUi.OperateUi)
                    ViewType = PartitionManagerViewType.Confirm;
                else if (value == PartitionManagerSplitPartUi.OperateStartUi)
                    ViewType = PartitionManagerViewType.Excuting;
                else
                    RunOnUiThread(() => OnTaskFinished(value == PartitionManagerSplitPartUi.OperateEndUi && resultState ? ErrorCode.None : ErrorCode.Failed_Unkonow));
            }
        }

        /// <summary>
        /// The split request has been sent; it is not sent twice.
        /// </summary>
        public bool IsFinished { get; set; }

        /// <summary>
        /// Set when the user stopped the task.
        /// </summary>
        public bool AppStopSignal { get; set; }

        /// <summary>
        /// The window the split's tips are shown over.
        /// </summary>
        private Window TipMessageControl => AppHelper.PartitionManagerView;

        private void SetExecuteState(bool isExecuting)
        {
            IsEnabledCloseBtn = !isExecuting;
        }

        /// <summary>
        /// The result of the split; a failed one may be sent again.
        /// </summary>
        private void SetResultState(bool isSuccess)
        {
            resultState = isSuccess;
            IsFinished = isSuccess;
        }

        /// <summary>
        /// Works out the split: the new partition takes the size the user adjusted, else half the
        /// free space of the source, in whole MiB, at its end; then the split runs.
        /// </summary>
        private void QueryCompressed(PartitionInfo target)
        {
            long size = (adjustedSize > 0 ? adjustedSize : (long)(Source.Free_size / 2)) / MiB * MiB;
            target.Total_size = Source.Total_size - size;
            target.Free_size = Source.Free_size - size;
            NewTarget.Id = Guid.NewGuid();
            NewTarget.Uuid = null;
            NewTarget.Mount_point = null;
            NewTarget.Disk_offset = Source.Disk_offset + (long)target.Total_size;
            NewTarget.Total_size = size;
            NewTarget.Free_size = size;
            NewTarget.Used_size = 0;
            NewTarget.IsNewCreatePart = true;
            SendControlMessage(PartitionManagerWinMessengerType.ExecuteSplitPartition);
        }

        /// <summary>
        /// Runs the split now, or as a task of the task center.
        /// </summary>
        private void SendControlMessage(PartitionManagerWinMessengerType type)
        {
            if (type == PartitionManagerWinMessengerType.ExecuteSplitPartition)
                StartExecuteCurrentOperate();
            else
                StartNativeSplitPartition();
        }

        /// <summary>
        /// Goes on after the tip: the partition types are converted, then the split runs.
        /// </summary>
        private void SetNext()
        {
            IsCanConvert = true;
            StartNativeSplitPartition();
        }

        /// <summary>
        /// Partition types can be converted on a basic disk.
        /// </summary>
        private static bool IsDiskConvertible(DiskInfo disk, out string reason)
        {
            reason = disk.Is_dynamic ? "dynamic disk" : null;
            return !disk.Is_dynamic;
        }

        public enum PartitionManagerSplitPartUi
        {
            OperateUi,
            OperateStartUi,
            OperateEndUi,
            OperateRetryUi
        }

        public enum PartitionManagerWinMessengerType
        {
            ExecuteSplitPartition,
            AddTask
        }

        private enum TaskType
        {
            SplitPartition,
            ConvertPartitionType
        }

        private enum TaskStatus
        {
            Waitting,
            Finished,
            Failed,
            Paused,
            CheckFailed
        }

        private enum PartitionManagerType
        {
            OtherFunc
        }

        /// <summary>
        /// The request of the page-file check before a split.
        /// </summary>
        private class PartitionManagerCheckPartOccupyVmemoryData
        {
            public string TargetVolumeName { get; set; }

            public int Type { get; set; }
        }

        /// <summary>
        /// What a failed task leaves for the log of its tip.
        /// </summary>
        private class TaskFailedData
        {
            public string Identification { get; set; }

            public PartitionManagerType PartitionManagerType { get; set; }
        }

        /// <summary>
        /// A task of the split: its data is the split request or the list of partition-type
        /// conversions, each sent to the base library.
        /// </summary>
        private class TaskInfo
        {
            private readonly List<string> errorMessages = new List<string>();
            private readonly List<string> errorCommands = new List<string>();

            public TaskType Type { get; set; }

            public string ProgressText { get; set; }

            public object Data { get; set; }

            public TaskStatus Status { get; private set; }

            /// <summary>
            /// The commands the task sends, separated by tabs.
            /// </summary>
            public string Command { get; private set; } = string.Empty;

            public string AnalyzerProgressText => $"{ProgressText} ({Status})";

            public DateTime FinishedTime { get; private set; }

            public List<string> GetErrorMessages()
            {
                return errorMessages;
            }

            public List<string> GetErrorCommands()
            {
                return errorCommands;
            }

            /// <summary>
            /// Runs the requests on a worker: progress is told as it starts, done with whether all
            /// succeeded and how many failed.
            /// </summary>
            public void Start(Action progress, Action<bool, int> done)
            {
                Task.Run(() =>
                {
                    progress?.Invoke();
                    if (Data is PartitionManagerSplitPartitionData split)
                        Send(PartitionManagerRequestCmdType.SplitPartition, split);
                    foreach (PartitionManagerConvertPartitionTypeData convert in Data as List<PartitionManagerConvertPartitionTypeData> ?? new List<PartitionManagerConvertPartitionTypeData>())
                        Send(PartitionManagerRequestCmdType.ConvertPartitionType, convert);
                    Status = errorCommands.Count == 0 ? TaskStatus.Finished : TaskStatus.Failed;
                    FinishedTime = DateTime.Now;
                    done(errorCommands.Count == 0, errorCommands.Count);
                });
            }

            private void Send<T>(PartitionManagerRequestCmdType cmd, T data)
            {
                Command += "\t" + cmd;
                BaseLibCommunicationReceiveInfo reply = CommunicateBaseLib.SendPartitionManagerRequest(cmd, new BaseLibCommunicationSendInfo<T>(data));
                if (!CommunicateBaseLib.IsSuccess(reply))
                {
                    errorCommands.Add(cmd.ToString());
                    errorMessages.Add(reply?.ExceptionMessage ?? $"{cmd}: {reply?.Status} {reply?.Error_code}");
                }
            }
        }

        /// <summary>
        /// The tasks started from the split dialog; the last one is current.
        /// </summary>
        private class TaskCenter
        {
            public TaskInfo Current { get; private set; }

            public void StartTask(TaskInfo task)
            {
                Current = task;
            }
        }

        /// <summary>
        /// The split dialog's window, its task center and its messages to the base library.
        /// </summary>
        private static class AppHelper
        {
            public static TaskCenter TaskCenter { get; } = new TaskCenter();

            public static Window PartitionManagerView => Application.Current.Windows.OfType<PartitionManagerSplitPartitionDialog>().FirstOrDefault() ?? Application.Current.MainWindow;

            /// <summary>
            /// Sends the request on a worker and hands the reply text to the callback (null when
            /// none came).
            /// </summary>
            public static void SendPartitionManagerMessage(string json, Action<string> callback, object extra = null)
            {
                Task.Run(() =>
                {
                    Common.LogManager.CommonLogger.Info("Split request {0} {1}", json, extra);
                    NamePipeBaseLibrary.Instance.SendMsg(json, out BaseLibCommunicationReceiveInfo reply);
                    callback(reply?.ReceiveMessage);
                });
            }
        }

        /// <summary>
        /// A tip over the partition manager: on its first button the action runs.
        /// </summary>
        private static class PartitionManagerTipView
        {
            public static void ShowPartitionManagerLocalMessage(string text, string okText, Action onOk, string cancelText, Window owner, TaskFailedData log = null)
            {
                if (log != null)
                    Common.LogManager.CommonLogger.Info("{0}: {1} {2}", owner?.Title, log.PartitionManagerType, log.Identification);
                if (DialogHelper.ShowDialog(text, okText, cancelText))
                    onOk?.Invoke();
            }
        }

        /// <summary>
        /// The split's texts; with no string table shipped, each is its key.
        /// </summary>
        private static class Messages
        {
            public static string PartitionManagerSplitPartitionNoSpeceTipText => Text(nameof(PartitionManagerSplitPartitionNoSpeceTipText));
            public static string PartitionManagerImportTipText => Text(nameof(PartitionManagerImportTipText));
            public static string PartitionManagerSplitPartitionFailedTipText => Text(nameof(PartitionManagerSplitPartitionFailedTipText));
            public static string MainSysOperateRetryText => Text(nameof(MainSysOperateRetryText));
            public static string PartitionManagerTaskCancelText => Text(nameof(PartitionManagerTaskCancelText));
            public static string PartitionManagerFormatPartitionMessedTipText => Text(nameof(PartitionManagerFormatPartitionMessedTipText));
            public static string PartitionManageConvertPartTypeTipText => Text(nameof(PartitionManageConvertPartTypeTipText));
            public static string MainSysContinueText => Text(nameof(MainSysContinueText));
            public static string MainSysCancelTask => Text(nameof(MainSysCancelTask));
            public static string PartitionSplitPartitionFailedTipText => Text(nameof(PartitionSplitPartitionFailedTipText));
            public static string MainSysReetryCheckText => Text(nameof(MainSysReetryCheckText));
            public static string PartitionManagerConvertPartitionFailedTipText => Text(nameof(PartitionManagerConvertPartitionFailedTipText));
            public static string PartitionManagerRetryText => Text(nameof(PartitionManagerRetryText));

            internal static string Text(string key)
            {
                return LanguageHelper.Instance.Translate(key);
            }
        }

        private static class AppLanguages
        {
            public static class AppLanguageData
            {
                public static string MainOperateSureText => Messages.Text(nameof(MainOperateSureText));
            }
        }
    }
}
