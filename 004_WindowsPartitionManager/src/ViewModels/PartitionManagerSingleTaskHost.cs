using System;
using System.Collections.Generic;
using System.Linq;
using TS.MvvmLight.Messaging;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using PartitionManagerBaseModel = WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// What the partition manager's task page reaches outside itself: the main window's screens, the
    /// dialogs of the operations and disk functions, and the messages it shows.
    /// </summary>
    public class PartitionManagerSingleTaskHost
    {
        /// <summary>
        /// The partition the task being started works on.
        /// </summary>
        public PartitionInfo CurrentSinglePartInfo { get; set; }

        public PartitionInfo GetSelectedPartition => GlobalVariable.CurrentSelectedPartition;

        /// <summary>
        /// An operation the main page is asked to choose for a disk: disk id, operation, and the
        /// page the request comes from.
        /// </summary>
        public Tuple<string, PartitionOperationType, int> ExecuteDiskToSelectOperateType { get; set; }

        public void DisplayGotoMainPage()
        {
            MainWindowVM.Instance?.GoHome();
        }

        /// <summary>
        /// The free edition's limits apply to the operations.
        /// </summary>
        public bool PtEusevKTd()
        {
            return !GlobalVariable.ProFullVersionBuy;
        }

        /// <summary>
        /// Goes on to the page: an operation opens its dialog (or its screen), a disk function its
        /// dialog.
        /// </summary>
        public void Navigate(NaviEnum page, PageParamInfo param)
        {
            switch (page)
            {
                case NaviEnum.StabilityTestPage:
                    DialogHelper.ShowDiskPartHealthTestFucDialog();
                    break;
                case NaviEnum.SectorScanPage:
                    DialogHelper.ShowDiskBadSectorScanDialog();
                    break;
                case NaviEnum.SinglePartResizePage:
                    this.StartOperation(param);
                    break;
                default:
                    this.DisplayGotoMainPage();
                    break;
            }
        }

        /// <summary>
        /// Applies the delete operations queued for the disk: its delete-all dialog carries them
        /// out, then they leave the queue.
        /// </summary>
        public void ApplyDeleteAllPart(DiskInfo disk)
        {
            DialogHelper.ShowPartitionManagerDeleteAllPartDialog(disk);
            SortApi.RemovePondingOperate(GlobalVariable.ApplyPartitionOperateData.Where(op => op.Type == PartitionOperationType.PartDelete && op.IndexID == disk.Index).ToList(), null);
            GlobalVariable.FocusPendingOperationRed = false;
        }

        /// <summary>
        /// Shows the message with its buttons and gives back the button chosen: the first confirms,
        /// the second declines.
        /// </summary>
        public string MessageDisplay(string text, MsgType type, List<string> buttons)
        {
            bool confirmed = DialogHelper.ShowDialog(text, buttons.FirstOrDefault(), buttons.ElementAtOrDefault(1), type == MsgType.Error ? MessageIcon.Error : MessageIcon.Warn);
            return confirmed ? buttons.FirstOrDefault() : buttons.ElementAtOrDefault(1);
        }

        /// <summary>
        /// Shows the message with an OK button; with isAsync without waiting for it.
        /// </summary>
        public void MessageDisplay(string text, MsgType type, bool isAsync)
        {
            MessageIcon icon = type == MsgType.Error ? MessageIcon.Error : MessageIcon.Warn;
            if (isAsync)
            {
                DialogHelper.ShowDialogAsync(text, TsLocalization.FindStringByLocal("OK"), null, icon);
            }
            else
            {
                DialogHelper.ShowDialog(text, TsLocalization.FindStringByLocal("OK"), null, icon);
            }
        }

        /// <summary>
        /// Tells the confirmation of the pending tasks about a notice.
        /// </summary>
        public void SendMessage<T>(GlobalTranslatedMsg message, T arg)
        {
            Messenger.Default.Send(new KeyValuePair<GlobalTranslatedMsg, T>(message, arg));
        }

        /// <summary>
        /// Opens the operation the task page handed over, on the disk and partition it names, and
        /// ends the operation in progress when the dialog is closed.
        /// </summary>
        private void StartOperation(PageParamInfo param)
        {
            DiskInfo disk = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Device_id == param.DiskID) ?? GlobalVariable.CurrentDisk;
            long? offset = (param.InfoData as PartitionManagerBaseModel.PartitionInfoArgs)?.Offset;
            PartitionInfo part = disk?.Partitions.FirstOrDefault(p => p.Disk_offset == offset) ?? this.CurrentSinglePartInfo;
            if (disk == null || param.OperateType == PartitionOperationType.None)
            {
                return;
            }
            Log.LogInfo(string.Concat("Start the ", param.OperateType, " operation on disk ", disk.Index), nameof(Navigate), "PartManagerSingleTaskPage");
            PartitionManageGaContext gaContext = new PartitionManageGaContext { Disk = disk, Partition = part };
            switch (param.OperateType)
            {
                case PartitionOperationType.CreatePartition:
                    DialogHelper.ShowPartitionManagerCreatePartitionDialog(disk, part, gaContext);
                    break;
                case PartitionOperationType.FormatPartition:
                    DialogHelper.ShowPartitionManagerFormatPartitionDialog(disk, part, gaContext);
                    break;
                case PartitionOperationType.PartDelete:
                case PartitionOperationType.DeletePartition:
                    DialogHelper.ShowPartitionManagerDeletePartitionDialog(disk, part, gaContext);
                    break;
                case PartitionOperationType.ChangeDriveLetter:
                    DialogHelper.ShowPartitionManagerChangeLetterDialog(disk, part, gaContext);
                    break;
                case PartitionOperationType.PartEdit:
                case PartitionOperationType.TrimFreeSpace:
                case PartitionOperationType.MergeUnallocated:
                    DialogHelper.ShowPartitionManagerResizeMovePartitionDialog(disk, part, gaContext);
                    break;
                case PartitionOperationType.InitializationDisk:
                    // Confirming the dialog writes the table it shows (GPT unless MBR is chosen).
                    DialogHelper.ShowPartitionManagerInitDiskTableDialog(disk, true, false, gaContext);
                    break;
                case PartitionOperationType.ConvertingDiskTypeToGPT:
                case PartitionOperationType.ConvertingDiskTypeToMBR:
                    // The table is converted to the other type, as the format conversion screen does.
                    PipeReturnResult<bool> converted = NamedPipeClient.Instance.StartConvertFormat(disk).Result;
                    DialogHelper.ShowDialog(TsLocalization.FindStringByLocal(converted.Error_code == ErrorCode.None && converted.Data ? "FormatConvertSuccess" : "FormatConvertFailed"), TsLocalization.FindStringByLocal("OK"));
                    HardwareHelper.RefreshHardware();
                    break;
                case PartitionOperationType.SplitPartition:
                    DialogHelper.ShowPartitionManagerSplitPartitionDialog(disk, part, gaContext);
                    break;
                case PartitionOperationType.MergePartition:
                    DialogHelper.ShowPartitionManagerMergePartitionDialog(disk, part, gaContext);
                    break;
                case PartitionOperationType.ShowHidePartition:
                    // A partition without a letter is shown; one with a letter is hidden.
                    DialogHelper.ShowPartitionManagerShowHidePartDialog(disk, part, string.IsNullOrEmpty(part?.Mount_point), gaContext);
                    break;
                case PartitionOperationType.ExFATToFAT32:
                    DialogHelper.ShowPartitionManagerExFATToFAT32Dialog(disk, part, gaContext);
                    break;
                case PartitionOperationType.PartitionClone:
                    MainWindowVM.Instance?.Navigate("ClonePartition");
                    break;
                case PartitionOperationType.PartitionCloneWithoutCreatePartition:
                    MainWindowVM.Instance?.Navigate("CloneDataDisk");
                    break;
                case PartitionOperationType.FileRecovery:
                    MainWindowVM.Instance?.Navigate("FindOrRecoveryPartition");
                    break;
                case PartitionOperationType.PartInspection:
                    MainWindowVM.Instance?.Navigate("RepairPartition");
                    break;
                case PartitionOperationType.BitLocker:
                    // The user decrypts the partition: the BitLocker removal dialog does it.
                    DialogHelper.ShowBitlockerRemoveDialog(new System.Collections.Generic.List<PartitionInfo> { part });
                    break;
                case PartitionOperationType.PartitionProperties:
                    DialogHelper.ShowDiskPartAnalysDialog(part);
                    break;
                default:
                    Log.LogInfo(string.Concat("No page in this program does ", param.OperateType), nameof(Navigate), "PartManagerSingleTaskPage");
                    break;
            }
            GlobalVariable.OperationInProgress = PartitionOperationType.None;
        }
    }
}
