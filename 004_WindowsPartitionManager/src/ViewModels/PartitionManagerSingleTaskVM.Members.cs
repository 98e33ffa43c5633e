using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The partition manager's task page: its selection, the operation chosen on it and the notices
    /// about the disk's limits.
    /// </summary>
    public partial class PartitionManagerSingleTaskVM
    {
        private readonly PartitionManagerSingleTaskHost host = new PartitionManagerSingleTaskHost();

        /// <summary>
        /// File systems the file recovery reads without formatting the partition first.
        /// </summary>
        private readonly HashSet<string> recoverableFileSystems = new HashSet<string> { "NTFS", "FAT", "FAT12", "FAT16", "FAT32", "EXFAT" };

        private PartitionOperationType operationType;

        /// <summary>
        /// The confirmation the page waits on.
        /// </summary>
        private TranslatedMsgInfo pendingConfirmation;

        /// <summary>
        /// The notice about the operation; noticeBlocksOperation is set when it blocks the operation.
        /// </summary>
        private string operationNotice;
        private bool noticeBlocksOperation;

        /// <summary>
        /// The size limit of the disk applies (or the answer to the last confirmation).
        /// </summary>
        private bool fgPqr0bI3V;

        /// <summary>
        /// The title of the confirmation.
        /// </summary>
        private string confirmationTitle;

        /// <summary>
        /// The file system and the partition table of the selected partition.
        /// </summary>
        private string selectedFileSystem;
        private string selectedTableType;

        /// <summary>
        /// The styles the notice is laid out with.
        /// </summary>
        private List<string> noticeStyles;

        /// <summary>
        /// The summary of the limits passed on with the notice.
        /// </summary>
        private string jE2wnUtLUJ;

        private BitLockerStatus diskBitLockerStatus;

        /// <summary>
        /// A remark that lets a limit notice pass on a locked disk.
        /// </summary>
        private string nUxeUzj47T;

        /// <summary>
        /// Tells the view which of its parts a notice changes.
        /// </summary>
        private Action<PartitionManageVM.UIElementType, bool> updateViewElement;

        /// <summary>
        /// The operation chosen on the page. Choosing one while none is in progress starts it.
        /// </summary>
        private PartitionOperationType ChosenOperation
        {
            get
            {
                return this.operationType;
            }
            set
            {
                bool chosen = value != this.operationType && value.IsChosen() && !this.IsOperationInProgress<PartitionOperationType>();
                this.operationType = value;
                if (chosen)
                {
                    this.TryStartOperation();
                }
            }
        }

        /// <summary>
        /// An operation has been started and not ended yet.
        /// </summary>
        private bool IsOperationInProgress<T>() where T : struct, Enum
        {
            return GlobalVariable.OperationInProgress is T operation && !operation.Equals(default(T));
        }

        /// <summary>
        /// The operation is a partition edit.
        /// </summary>
        private bool IsPartEdit(PartitionOperationType e)
        {
            return e.IsOneOf(PartitionOperationType.PartEdit);
        }

        /// <summary>
        /// Takes the selection into the partition manager: the disk o (else e's disk, else the one
        /// picked in the view, else the current one) and on it the partition e (else the one picked
        /// in the view, else the one selected before, else its first). The page then shows them.
        /// </summary>
        private void SelectDiskAndPartition(PartitionInfo e, DiskInfo o)
        {
            DiskInfo disk = o ?? this.DiskInfoDatas?.FirstOrDefault(d => e != null && d.Partitions.Contains(e)) ?? this.CurrentDisk ?? GlobalVariable.CurrentDisk;
            if (disk == null)
            {
                return;
            }
            PartitionInfo partition = e ?? new[] { this.CurrentPartition, GlobalVariable.CurrentSelectedPartition }.FirstOrDefault(p => p != null && disk.Partitions.Contains(p)) ?? disk.Partitions.FirstOrDefault();
            if (disk != GlobalVariable.CurrentDisk)
            {
                this.CurrentDiskSmartInfo = disk.DiskSmartInfo;
            }
            GlobalVariable.CurrentDisk = disk;
            GlobalVariable.CurrentSelectedPartition = partition;
            this.CurrentDisk = disk;
            this.CurrentPartition = partition;
            this.CurrentDiskIndex = disk.Index;
            this.CurrentDiskTotalSize = disk.Total_size;
            this.CurrentDiskUseSize = disk.Total_Used_Size;
            this.CurrentDiskCanDeleteAllPart = disk.Partitions.Any(p => p.System_type != FileSystemType.Unallocated);
            this.CurrentPartitionName = partition?.Uuid;
            this.CurrentPartMountpoint = partition?.Mount_point;
            this.selectedFileSystem = partition?.System_type.ToString();
            this.selectedTableType = disk.Dpt_type.ToString();
            this.RestoreOperationInProgress();
            this.RefreshDiskSmartInfo();
        }

        /// <summary>
        /// The page's disk list follows the disks the enumeration published (they are read when
        /// none was yet); e is the list shown. With no disk chosen yet, the first is.
        /// </summary>
        private void SyncDiskList(IEnumerable<DiskInfo> e)
        {
            HardwareHelper.ReadDisksIfNone();
            List<DiskInfo> disks = App.DiskInfoCollection.Disks.ToList();
            if (e == null || !e.SequenceEqual(disks))
            {
                this.DiskInfoDatas = new ObservableCollection<DiskInfo>(disks);
            }
            if (GlobalVariable.CurrentDisk == null)
            {
                this.SelectDiskAndPartition(null, this.DiskInfoDatas.FirstOrDefault());
            }
        }

        /// <summary>
        /// Selects the disk as read anew, keeping the partition that was selected on it.
        /// </summary>
        private void ReselectDisk(DiskInfo e)
        {
            this.SelectDiskAndPartition(PartitionManagerSingleTaskVM.FindMatchingPartition(new[] { e }, PartitionManagerSingleTaskVM.PartitionSnapshot.Create(GlobalVariable.CurrentSelectedPartition, false)), e);
        }

        /// <summary>
        /// Clears what the page showed for the last action before the next one: the notice, the
        /// SMART summary and, with e, the limit prompts.
        /// </summary>
        private void ClearLastNotice(bool e)
        {
            this.operationNotice = null;
            this.noticeBlocksOperation = false;
            this.HideDiskSmartInfo();
            if (e)
            {
                this.ResetLimitFlags();
            }
        }

        /// <summary>
        /// Takes the partition the next operation works on: it is selected, and the last notice and
        /// limit flags are cleared so the operation is checked anew.
        /// </summary>
        private void TakeTargetPartition(PartitionInfo e, DiskInfo o)
        {
            this.SelectDiskAndPartition(e, o);
            this.operationNotice = null;
            this.noticeBlocksOperation = false;
            this.currentDiskIsSystem = false;
            this.initDiskTypeIsMBR = false;
            this.currentDiskIsDynamic = false;
            this.currentDiskIsMBRType = false;
            this.currentDiskIsUnType = false;
        }

        /// <summary>
        /// Checks the page's operation (e, when given, must be it) against the disk's limits and shows
        /// the notice that gives. When nothing blocks it and o, the operation starts: it is published
        /// as in progress and the page is left, whose unload hands it to its dialog. A blocked operation
        /// is dropped, so it can be chosen again. True when it may start.
        /// </summary>
        private bool TryStartOperation(PartitionOperationType e = PartitionOperationType.None, bool o = true)
        {
            PartitionOperationType operation = this.ChosenOperation;
            if ((e != PartitionOperationType.None && e != operation) || !operation.IsChosen() || this.IsOperationInProgress<PartitionOperationType>() || GlobalVariable.CurrentDisk == null)
            {
                return false;
            }
            this.PrepareOperation();
            if (this.operationNotice != null && o)
            {
                this.host.MessageDisplay(this.operationNotice, this.noticeBlocksOperation ? MsgType.Error : MsgType.Warn, false);
            }
            if (this.noticeBlocksOperation || this.ChosenOperation != operation)
            {
                Log.LogInfo(string.Concat("The ", operation, " operation is not started: ", this.operationNotice), "OperationInProgress", "PartManagerInnerError");
                if (o)
                {
                    this.ChosenOperation = PartitionOperationType.None;
                }
                return false;
            }
            if (o)
            {
                this.StartOperation();
                this.host.DisplayGotoMainPage();
            }
            return true;
        }

        /// <summary>
        /// The page is back on no operation and no disk values, as after leaving it for an error.
        /// </summary>
        private void ResetPage()
        {
            this.ChosenOperation = PartitionOperationType.None;
            this.ClearLastNotice(true);
            this.ResetDiskInfo();
        }

        /// <summary>
        /// The hidden test mode ends: one scan at a time, no clone trigger.
        /// </summary>
        private void NXOlh54Bim()
        {
            GlobalVariable.ParallelScanLength = 1;
            this.currentDiskCanCloneDisk = false;
        }

        /// <summary>
        /// Checks the disk's limits before a clone: what the free edition keeps, and the largest
        /// disk it supports.
        /// </summary>
        private void BiLKbItkkq()
        {
            this.CheckKeepPartitionLimit();
            this.CheckMaxSupportedDiskSize();
        }

        /// <summary>
        /// A disk is chosen to run a disk function on.
        /// </summary>
        private bool EnsureDiskChosen()
        {
            if (GlobalVariable.CurrentDisk == null)
            {
                this.LogError("No disk is chosen for the disk function.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A partition of a disk is selected, so its limits can be checked.
        /// </summary>
        private bool HasSelectedPartition()
        {
            return GlobalVariable.CurrentDisk != null && GlobalVariable.CurrentSelectedPartition != null;
        }

        /// <summary>
        /// The disk has partitions off the 4 KiB alignment or is a Storage Spaces disk.
        /// </summary>
        private bool IsMisalignedOrStorageSpacesDisk()
        {
            return GlobalVariable.CurrentDisk != null && (GlobalVariable.CurrentDisk.AlignmentSize > 0 || GlobalVariable.CurrentDisk.IsStorageSpacesDisk());
        }

        /// <summary>
        /// The user agreed to unlock the locked disks, so the partitioning can unlock them.
        /// </summary>
        private bool BAvP0j83CG()
        {
            return GlobalVariable.UnlockAllBitlockDisk;
        }

        /// <summary>
        /// The disk as the log shows it.
        /// </summary>
        private string DescribeDiskForLog(DiskInfo e)
        {
            return e == null ? "no disk" : string.Concat(new { e.Index, e.Name, e.Device_id, e.Dpt_type, e.Is_dynamic, e.Is_system_disk, e.Total_size, Partitions = e.Partitions.Count });
        }

        private void LogError(string e)
        {
            this._logger.Error(e);
        }

        /// <summary>
        /// The SMART summary of the disk (the current one when null) with the attribute rows the
        /// SMART tool reads; the disk keeps it.
        /// </summary>
        private ShowSmartInfo ReadSmartSummary(DiskInfo e = null)
        {
            DiskInfo disk = e ?? GlobalVariable.CurrentDisk;
            if (disk == null)
            {
                return null;
            }
            MainWindow.DiskInfo = new SmartInfoHelper.DiskInfo
            {
                DiskIndex = disk.Index,
                DiskId = disk.Index.ToString(),
                BusType = disk.Bus_type.GetDescription<InterfaceType>(),
                StripSize = "N/A",
                VendorId = disk.Vendor_name,
                CleanModel = (disk.Product_name ?? disk.Name ?? string.Empty).Trim(),
                MediaType = disk.Disk_type
            };
            List<SmartInfoHelper.SmartInfo> rows;
            try
            {
                SmartInfoHelper.Instance.SmartToolToJson(MainWindow.DiskInfo);
                SmartInfoHelper.Instance.RefreshSmartInfo();
                rows = SmartInfoHelper.Instance.SmartInfos;
            }
            catch (Exception exception)
            {
                // Without the SMART table or the tool the summary has no attribute rows.
                this.LogError(exception.ToString());
                rows = new List<SmartInfoHelper.SmartInfo>();
            }
            disk.DiskSmartInfo = new ShowSmartInfo
            {
                DiskIndex = disk.Index,
                DiskName = disk.Name,
                DiskType = disk.Dpt_type.GetDescription<PartitionTableType>(),
                InterfaceType = MainWindow.DiskInfo.BusType,
                DiskSize = SizeStringHelper.ByteToString(disk.Total_size, 2, SizeUnit.Auto, true),
                AllowMaximumLBA = SizeStringHelper.ByteToString(disk.AllowMaximumLBA * disk.Sector_size, 2, SizeUnit.Auto, true),
                ShowAttributeCollection = rows.Select(s => new ShowAttribute { AttributesName = s.AttributeName ?? s.Id.ToString(), OriginValue = s.Current, WorstValue = s.Worst }).ToList()
            };
            return disk.DiskSmartInfo;
        }
    }
}
