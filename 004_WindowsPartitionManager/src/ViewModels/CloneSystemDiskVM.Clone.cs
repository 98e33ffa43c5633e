using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using TS.Language;
using WindowsPartitionManager.Helper;
using CloneProgressInfo = WindowsPartitionManager.Helper.CloneProgressInfo;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    public partial class CloneSystemDiskVM
    {
        private const long GB = 1024L * 1024 * 1024;

        /// <summary>
        /// The bytes used on the source, the least the target must hold, and the source's size.
        /// </summary>
        private (long MinSpace, long TotalSpace) m_MigrateData;

        /// <summary>
        /// The partitions of the planned target layout while the clone creates them.
        /// </summary>
        private List<PartitionInfo> m_TempPartitions = new List<PartitionInfo>();

        public int PageId { get; set; }

        /// <summary>
        /// Leaving is refused while the letter's clone runs.
        /// </summary>
        private bool CloseHandle(string cloneLetter)
        {
            return string.IsNullOrEmpty(cloneLetter) || m_CloneOperateType != DiskCloneOperateType.Cloning;
        }

        /// <summary>
        /// The source is always the first source disk (the system disk, listed first); any other
        /// disk picked becomes the target, and the risk of the pair is shown.
        /// </summary>
        private void SelectDisk(DiskInfo disk)
        {
            if (disk == null || m_CloneOperateType == DiskCloneOperateType.Cloning || m_SourceDiskInfos == null || m_SourceDiskInfos.Count == 0)
            {
                return;
            }
            DiskInfo source = m_SourceDiskInfos[0];
            m_SourceDiskInfo = SourceDiskInfo = source;
            m_MigrateData = ((long)source.Total_Used_Size, source.Total_size);
            if (disk.PhysicalDiskIndex == source.PhysicalDiskIndex)
            {
                return;
            }
            m_TargetDiskInfo = TargetDiskInfo = disk;
            IsShowSpaceUnenoughTip = disk.Total_size < m_MigrateData.MinSpace;
            ParseCloneDiskNumbers(new List<string> { ViewType.ToString(), "PhysicalDrive" + source.Index, "PhysicalDrive" + disk.Index });
            UpdateExceptDiskInfo();
            CloneWindowHost.ShowDiskRiskTip(source, disk, Dialogs.DiskRiskTipViewType.EmptyDiskToMigrate);
        }

        /// <summary>
        /// The partition chosen on the planned target is the one the layout works on.
        /// </summary>
        protected override void OnPartitionSelected(object obj)
        {
            if (obj is PartitionInfo partition)
            {
                ExceptSelectPartition = partition;
            }
        }

        private void OnTargetSelectionChanged(SelectionChangedEventArgs e)
        {
            if (e?.AddedItems == null || e.AddedItems.Count == 0)
            {
                return;
            }
            SelectDisk(e.AddedItems[e.AddedItems.Count - 1] as DiskInfo);
        }

        private void ProcessErrorCode(ErrorCode errorCode)
        {
            FailReslut = errorCode;
            CloneStatus = CloneStep.MSG_TIP_FAIL;
            Log.LogInstance.Error("Clone system disk: {0}", errorCode);
            AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, ErrorService.Instance.GetMsg((uint)errorCode) + "(ErrCode:" + ((uint)errorCode).ToString() + ")", MsgType.MT_WARN_OK);
        }

        /// <summary>
        /// The largest unit the size reaches, so 1536 bytes is given in KB.
        /// </summary>
        private static SizeUnit GetPriorityUints(long size)
        {
            SizeUnit unit = SizeUnit.B;
            while (unit < SizeUnit.PB && size >= Math.Pow(1024, (int)unit + 1))
            {
                unit++;
            }
            return unit;
        }

        private static string FormatSize(long size, SizeUnit unit)
        {
            return SizeStringHelper.ByteToString(size, 2, unit, true);
        }

        /// <summary>
        /// The data on the partitions, in GB.
        /// </summary>
        private static double PartitionSizeOfMigrate(IEnumerable<PartitionInfo> partitions)
        {
            return partitions.Sum(e => e.Total_size - e.Free_size) / GB;
        }

        private void NotifyToBackToMainPage(DiskCloneViewType viewType)
        {
            ViewType = viewType;
            MainWindowVM.Instance?.GoHome();
        }

        /// <summary>
        /// Ends the clone work after a stop or a cancel; the disks are read again, since the target
        /// may have changed.
        /// </summary>
        private void cloneWork()
        {
            m_IsStartClone = false;
            HardwareHelper.RefreshHardware();
            OnUpdateDiskInfo();
        }

        /// <summary>
        /// The partitions of the planned layout are new while the clone creates them; after a stop
        /// they are not.
        /// </summary>
        private void SetTempPartition(bool isStop = false)
        {
            if (!isStop)
            {
                m_TempPartitions = ExceptDiskInfo?.ModifiedPartitions.ToList() ?? new List<PartitionInfo>();
            }
            m_TempPartitions.ForEach(e => e.IsNewCreatePart = !isStop);
        }

        private void RemoveTempPartition()
        {
            m_TempPartitions.ForEach(e => e.IsNewCreatePart = false);
            m_TempPartitions.Clear();
            ExceptDiskInfo?.ModifiedPartitions.Clear();
        }

        /// <summary>
        /// Asks the helper to stop a running clone, then ends it as stopped; a clone that may no
        /// longer be cancelled goes on.
        /// </summary>
        private async void OnStopClone()
        {
            if (!CanCancelClone())
            {
                return;
            }
            if (m_CloneOperateType == DiskCloneOperateType.Cloning && !await NamedPipeClientQuery.Instance.StopClone())
            {
                Log.LogInstance.Error("The helper did not stop the clone");
                return;
            }
            m_CloneOperateType = DiskCloneOperateType.NotStart;
            OnStopRequested(new ViewSwitchInfo { MsgType = MsgType.StopCloneData });
        }

        /// <summary>
        /// Makes the cloned system start from the target disk.
        /// </summary>
        private async void OnRepairBoot()
        {
            DiskInfo target = CloneTargetDisk ?? m_TargetDiskInfo;
            if (target == null || IsLoad)
            {
                return;
            }
            CloneStatus = CloneStep.REPARING_BOOT;
            var startDisk = new SetStartDiskMsg
            {
                Target_disk_index = target.Index,
                Is_mbr = target.Dpt_type == PartitionTableType.MBR,
                Is_win7 = NativeHelper.GetSystemVersion() == WindowsVersionType.Win7,
                Source_part_letter = Path.GetPathRoot(Environment.SystemDirectory)?.TrimEnd('\\', ':'),
                Target_esp_id = target.Partitions.FirstOrDefault(e => e.Partition_type.HasFlag(PartitionType.EFI))?.Uuid
            };
            PipeReturnResult<bool> result = await Task.Run(() => NamedPipeClient.Instance.SetStartDisk(startDisk));
            IsNeedRepairBoot = result.Error_code != ErrorCode.None || !result.Data;
            CloneStatus = IsNeedRepairBoot ? CloneStep.REPAIR_BOOT_FAIL : CloneStep.REPAIR_BOOT_SUCCESS;
            if (IsNeedRepairBoot)
            {
                ProcessErrorCode(result.Error_code == ErrorCode.None ? ErrorCode.ERROR_REPAIR_BOOT : result.Error_code);
            }
        }

        private void OnOpenVideo()
        {
            GlobalDataHelper.ShowVideoByOperateType(OperateType.Clone, true);
        }

        /// <summary>
        /// Follows the running clone through the helper's progress until the helper answers the
        /// clone: done, or failed with its code. A stopped clone is no longer followed.
        /// </summary>
        private async void WatchCloneProgress()
        {
            Task<PipeReturnResult<string>> clone = PartitionManageAPI.RunningClone;
            m_TotalByteSpace = m_MigrateData.MinSpace;
            SmoothManager.GetInstance().StartToSSDStatus = MigrateDiskToSsd.Processing;
            OnViewSwitched(new ViewSwitchInfo { Val = (int)DiskCloneViewType.ProgressCloning });
            while (!clone.IsCompleted)
            {
                await Task.WhenAny(clone, Task.Delay(1000));
                PipeReturnResult<CloneProgressInfo> result = await Task.Run(() => NamedPipeClientQuery.Instance.GetCloneProgressInfo());
                if (m_CloneOperateType != DiskCloneOperateType.Cloning)
                {
                    return;
                }
                if (result.Error_code == ErrorCode.None && result.Data != null)
                {
                    m_CloneByteSpace = result.Data.ClonedSize;
                    CurrCloneLetter = result.Data.Letter;
                    Progress = m_TotalByteSpace > 0 ? Math.Min(100, m_CloneByteSpace * 100.0 / m_TotalByteSpace) : 0;
                }
            }
            ErrorCode end = clone.Result.Error_code;
            m_CloneOperateType = end == ErrorCode.None ? DiskCloneOperateType.NotStart : DiskCloneOperateType.InError;
            SmoothManager.GetInstance().StartToSSDStatus = end == ErrorCode.None ? MigrateDiskToSsd.CopySuccess : MigrateDiskToSsd.CopyFail;
            if (end != ErrorCode.None)
            {
                OnCloneFailed(new BaseLibCommunicationInfo<string> { Data = ((int)end).ToString() });
                return;
            }
            Progress = 100;
            OnCloneCompleted(new BaseLibCommunicationInfo<string> { Data = CurrCloneLetter });
            OnViewSwitched(new ViewSwitchInfo { Val = (int)DiskCloneViewType.ProgressSuccess });
        }
    }
}
