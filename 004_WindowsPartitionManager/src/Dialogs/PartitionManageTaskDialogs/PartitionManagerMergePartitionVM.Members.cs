using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Messaging;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The merge's own members: its view state, texts and the requests it sends.
    /// </summary>
    public partial class PartitionManagerMergePartitionVM
    {
        private string operateWarningMessage;
        private Visibility operateWarningVisibility = Visibility.Hidden;
        private ErrorCode lastErrorCode;

        /// <summary>
        /// Whether the window may be closed and the task cancelled now.
        /// </summary>
        private WindowCommandState WindowCommand { get; }

        /// <summary>
        /// The progress and failure parts of the dialog's view; the dialog hands them over.
        /// </summary>
        public Grid ProgressGrid { get; set; }

        public Grid FailedItemGrid { get; set; }

        public bool IsOperating { get; set; }

        public string OperateWarningMessage
        {
            get => operateWarningMessage;
            set { operateWarningMessage = value; RaisePropertyChanged(nameof(OperateWarningMessage)); }
        }

        public Visibility OperateWarningVisibility
        {
            get => operateWarningVisibility;
            set { operateWarningVisibility = value; RaisePropertyChanged(nameof(OperateWarningVisibility)); }
        }

        /// <summary>
        /// Why the merge failed, item by item, with help for each.
        /// </summary>
        public List<FailedItemListInfo> FailedItemLists { get; private set; } = new List<FailedItemListInfo>();

        protected override void OnOperateViewCancel()
        {
            if (WindowCommand.CanCancel)
                base.OnOperateViewCancel();
        }

        protected override void OnConfirmViewCancel()
        {
            if (WindowCommand.CanCancel)
                base.OnConfirmViewCancel();
        }

        /// <summary>
        /// The partition the program itself runs from is never merged away.
        /// </summary>
        private static bool IsHostDrive(PartitionInfo partition)
        {
            string root = Path.GetPathRoot(AppContext.BaseDirectory);
            return partition.Is_system_partition || (!string.IsNullOrEmpty(partition.Mount_point) && !string.IsNullOrEmpty(root)
                && root.StartsWith(partition.Mount_point.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A message to the user; kind 1 is an error. When it may cancel the merge and the user
        /// agrees, the dialog closes.
        /// </summary>
        private void ShowMessage(int kind, string title, string text, MessageBoxButton button = MessageBoxButton.OK, object senderButton = null, bool isCancel = false)
        {
            _logger.Info("{0}: {1} ({2})", title, text, senderButton);
            bool agreed = DialogHelper.ShowDialog(title, text, PartitionLanguageRes.ProRes.OK, button == MessageBoxButton.OK ? null : PartitionLanguageRes.ProRes.Cancel, kind == 1 ? MessageIcon.Error : MessageIcon.Warn);
            if (isCancel && agreed)
            {
                WindowCommand.CloseWindow = true;
                CloseView();
            }
        }

        /// <summary>
        /// The failed view, with the reason of the last reply as its one item.
        /// </summary>
        private void OnFailedViewLoad()
        {
            FailedItemModuleType type = lastErrorCode == ErrorCode.Failed_OutofSpace || lastErrorCode == ErrorCode.Failed_OverMegreSpace || lastErrorCode == ErrorCode.NOTENOUGHSPACE
                ? FailedItemModuleType.PartyMergeErrorNoEnoughContinuousSpace : FailedItemModuleType.Other;
            FailedItemLists = new List<FailedItemListInfo> { new FailedItemListInfo { FailedItemModuleType = type, FailedItemHelp = OperateMessage } };
            RaisePropertyChanged(nameof(FailedItemLists));
            IsOperating = false;
            ExecuteWhenOperateFailed(false, false, OperateMessage);
        }

        private void OnSuccessViewLoad(string title, string message)
        {
            IsOperating = false;
            OperateMessage = title + " " + message;
            ExecuteCompletedToLastOperation();
        }

        private void CloseView()
        {
            DialogCallback?.Invoke(this);
        }

        /// <summary>
        /// Keeps the reason of a reply for the failed view.
        /// </summary>
        private void KeepReplyState(BaseLibCommunicationInfo<string> message)
        {
            lastErrorCode = message.Error_code;
            OperateMessage = message.ParamInfoString;
        }

        public class WindowCommandState
        {
            private readonly PartitionManagerTaskVMBase owner;

            public WindowCommandState(PartitionManagerTaskVMBase owner)
            {
                this.owner = owner;
            }

            public bool CloseWindow
            {
                get => owner.IsEnabledCloseBtn;
                set => owner.IsEnabledCloseBtn = value;
            }

            public bool CanCancel { get; set; } = true;
        }

        public class FailedItemListInfo
        {
            public FailedItemModuleType FailedItemModuleType { get; set; }

            public string FailedItemHelp { get; set; }
        }

        public enum FailedItemModuleType
        {
            PartyMergeErrorNoEnoughContinuousSpace,
            Other
        }

        /// <summary>
        /// The merge's texts; with no string table shipped, each is its key.
        /// </summary>
        private static class PartitionLanguageRes
        {
            public static class ProRes
            {
                public static string MergePartition => Text(nameof(MergePartition));
                public static string MergeCoverFail => Text(nameof(MergeCoverFail));
                public static string Unknown => Text(nameof(Unknown));
                public static string MergeCoverSuccess => Text(nameof(MergeCoverSuccess));
                public static string MergePartitionSuccessMessage => Text(nameof(MergePartitionSuccessMessage));
                public static string CancelMergePartition => Text(nameof(CancelMergePartition));
                public static string CancelMergeCoverWarning => Text(nameof(CancelMergeCoverWarning));
                public static string OK => Text(nameof(OK));
                public static string Cancel => Text(nameof(Cancel));
            }

            public static class KnowledgeBase
            {
                public static string PartyMergeErrorNoEnoughContinuousSpace => Text(nameof(PartyMergeErrorNoEnoughContinuousSpace));
            }

            private static string Text(string key)
            {
                return LanguageHelper.Instance.Translate(key);
            }
        }
    }

    /// <summary>
    /// Tokens of the partition manager's requests.
    /// </summary>
    public static class PartitionManagerCommonMethod
    {
        public static string GetToken()
        {
            return Guid.NewGuid().ToString("N");
        }
    }

    /// <summary>
    /// Sends a merge request to the base library and tells the open task dialog its reply.
    /// </summary>
    public static class PartitionMessageCommon
    {
        private static readonly object queueLock = new object();
        private static Task queue = Task.CompletedTask;

        /// <summary>
        /// The requests go out one after the other, in the order they were given: the dialog is
        /// told that each runs, then its result.
        /// </summary>
        public static void SendMessage<T>(BaseLibCommunicationSendInfo<T> sendInfo)
        {
            ControlCmdType control = sendInfo.Control_cmd;
            lock (queueLock)
            {
                queue = queue.ContinueWith(t =>
                {
                    Tell(new BaseLibCommunicationInfo<string> { Control_cmd = control, Module_id = sendInfo.Module_id, ParamEventType = ParamEventType.Run, ParamValue = "0" });
                    // A recover-drive request goes out under its own command; the merge as a partition task.
                    BaseLibCommunicationReceiveInfo reply = null;
                    if (control == ControlCmdType.CmdRecoverDrive)
                        NamePipeBaseLibrary.Instance.SendMsg(sendInfo.Json, out reply);
                    else
                        reply = CommunicateBaseLib.SendPartitionManagerRequest(PartitionManagerRequestCmdType.MergePartitionNew, sendInfo);
                    sendInfo.Control_cmd = control;
                    bool success = CommunicateBaseLib.IsSuccess(reply);
                    Tell(new BaseLibCommunicationInfo<string>
                    {
                        Control_cmd = control,
                        Module_id = sendInfo.Module_id,
                        Status = reply?.Status ?? StatusType.Fault,
                        Error_code = reply?.Error_code ?? ErrorCode.SendMsgFailed,
                        ParamEventType = success ? ParamEventType.Complete : ParamEventType.Failed,
                        ParamValue = success ? "100" : "0",
                        ParamInfoString = reply?.ExceptionMessage ?? $"{reply?.Status} {reply?.Error_code}"
                    });
                });
            }
        }

        private static void Tell(BaseLibCommunicationInfo<string> message)
        {
            Application.Current?.Dispatcher.Invoke(() => Messenger.Default.Send(PartitionManagerMessages.PartitionManagerMessageToken, message));
        }
    }

    /// <summary>
    /// Ceph volumes and the metadata partitions that follow them.
    /// </summary>
    public static class CephCommon
    {
        /// <summary>
        /// Whether the partition is a Ceph volume with its metadata partition after it.
        /// </summary>
        public static bool IsCephPartitionByMetaDataPartition(PartitionInfo partition, List<PartitionInfo> after)
        {
            return partition?.System_type == FileSystemType.Ceph && after?.Any(p => p.System_type == FileSystemType.CephBackground) == true;
        }

        /// <summary>
        /// The extended partition a logical partition lies in; null for any other partition.
        /// </summary>
        public static PartitionInfo ParentPartition(PartitionInfo partition)
        {
            return partition?.OwerDisk?.Partitions.FirstOrDefault(p => p != partition && p.Partition_type.HasFlag(PartitionType.Extended)
                && p.Disk_offset <= partition.Disk_offset && partition.Disk_offset < p.Disk_offset + p.Total_size);
        }
    }
}
