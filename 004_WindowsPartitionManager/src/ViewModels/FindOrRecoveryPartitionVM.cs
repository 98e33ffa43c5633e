/*
 * Drives the lost-partition page: it starts a scan of the selected disk, lists each found volume
 * as a row of a data grid, and keeps three pending lists of partitions to delete, to create and to
 * create otherwise, which grid selection fills and empties. Scan events arrive off the UI thread
 * and are marshalled to the dispatcher before they touch shared state. A check change rebuilds the
 * confirmation text and, after a half-second timer, enables repair. Going to recover then shows
 * that text, packs disk layouts and the three lists into a recovery message, writes it as XML and
 * opens the confirmation page. Page load acts on the scan type and view left from before, and
 * unload resets the scan type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using TS.Common;
using TS.Json;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Dialogs;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using Timer = System.Timers.Timer;

namespace WindowsPartitionManager.ViewModels
{
    public partial class FindOrRecoveryPartitionVM : PageVMBase
    {
        /// <summary>
        /// Partitions the recovery will remove. ExcuteScanSelectChanged clears and rebuilds it on
        /// each walk of the grid, and other steps append to it. The list object is created once and
        /// only edited in place, so every method shares the same instance.
        /// </summary>
        private readonly List<DeletePartition> _deletePartitions;
        /// <summary>
        /// Partitions the recovery will create. AddCreatePartitionToList keeps at most one entry
        /// per starting offset. The list is emptied on a disk switch or when the system-partition
        /// rule resets the selection.
        /// </summary>
        private readonly List<CreatePartition> _createPartitions;
        /// <summary>
        /// Further partitions to create, each matched through its Guids strings. Unselecting a row
        /// removes the entries whose Guids meet that row's partition ids.
        /// </summary>
        private readonly List<CreateOtherPartition> _createOtherPartitions;
        /// <summary>
        /// What is done when a recovery dialog reports recovery; each dialog shown gets it.
        /// </summary>
        private EventHandler _recoveried;

        /// <summary>
        /// 是否是从其他页面返回的主界面
        /// </summary>
        private bool _isBackToMain;

        /// <summary>
        /// 磁盘信息变动时存储的备份
        /// </summary>
        private List<DiskInfo> _tempDiskInfos;

        /// <summary>
        /// 定时刷新磁盘
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// 修复一直处于正在终止的状态
        /// </summary>
        private string RepairKeepClosingCount;

        /// <summary>
        /// 是否扩展到前
        /// </summary>
        private bool _isExtendToStart;

        /// <summary>
        /// 是否扩展到后
        /// </summary>
        private bool _isExtendToEnd;


        /// <summary>
        /// Raised by the ViewType setter with the new value. The constructor subscribes
        /// OnViewTypeChanged, so every assignment to ViewType rebuilds the grid when the new view
        /// is Info.
        /// </summary>
        public event EventHandler<ViewTypeChangedEventArgs> ViewTypeChanged;

        #region 对外的接口属性命令 NotifyCommand 

        /// <summary>
        /// Rebuilds the confirmation text from scratch. The default warning is set first. A boot
        /// config type of 2 can replace it with a warning built from the BCD partitions, and a UEFI
        /// boot config can add a list of partitions to rebuild. An exception is logged, not thrown,
        /// so the content keeps whatever was built before the failure.
        /// </summary>
        private void CreateConfirmMessageBox()
        {
            try
            {
                _confirmMessageBoxService.SetContent(DynamicSet.FindText("ComfirmOperateWarningTip"));
                // Only results 0 and 1 go further. Any other value is logged in eight-digit hex,
                // for example 5 as 0x00000005, and only the default warning stays set.
                int bootHealth = BootRepairImpl.Instance.CheckBootHealth();
                if (bootHealth != 0 && bootHealth != 1)
                {
                    _logger.Warn(
                        $"Failed to create RecoveryConfirmMessageBox. Error Code: 0x{bootHealth.ToString("X8")}");
                    return;
                }

                // With all three lists empty nothing is added. The null-conditional counts make a
                // null list behave as an empty one.
                if (_deletePartitions?.Count > 0 || _createOtherPartitions?.Count > 0 || _createPartitions?.Count > 0)
                {
                    uint bootConfigFlags;
                    // Returns the config type and fills bootConfigFlags. The type picks the branch
                    // for health 0, and the flags are tested for the UEFI bit.
                    int bootConfigType = SystemHelper.GetBootConfigType(out bootConfigFlags);
                    if (bootHealth == 0)
                    {
                        // A lazy sequence of the GUIDs every pending other-partition carries. It
                        // is enumerated only inside the UEFI loop below, so a malformed string
                        // throws there and is caught as boot health 1.
                        var partsToCreateGuids = _createOtherPartitions?.SelectMany(i => i.Guids).Select(Guid.Parse);

                        // Type 2 builds the warning from the BCD partitions and the three pending
                        // lists. Any other type with the UEFI flag set checks the GUID entries
                        // instead. Any other type adds nothing.
                        if (bootConfigType == 2)
                        {
                            var bcdPartition = new List<DeletePartition>();
                            // The BCD partition data is turned into delete entries so the warning
                            // builder can weigh them against the pending deletes and creates.
                            var bcdPartition_Lang = DeletePartition.TransDeletePartitions(Repair_Impl.Instance.m_BCD_Partitions_dii);
                            bcdPartition.AddRange(bcdPartition_Lang);

                            // A true result replaces the default warning with the built message. A
                            // false result leaves the default in place.
                            if (PartitionMisc.ConstructRepairWarnMsgForOperations(_deletePartitions,
                                _createOtherPartitions, _createPartitions, bcdPartition,
                                out string warnMsg))
                            {
                                _confirmMessageBoxService.SetContent(warnMsg);
                            }
                        }
                        else if ((bootConfigFlags & (uint) BootConfigTypeFlags.BCD_UEFI) != 0)
                        {
                            // The buffer is kept apart from the cursor because the cursor walks
                            // forward, while the finally block must free the start of the block.
                            IntPtr buffer = IntPtr.Zero;
                            IntPtr cursor = IntPtr.Zero;
                            try
                            {
                                // Requests one marshalled PartitionInfo per BCD partition. If the
                                // structure marshals to 128 bytes, three partitions ask for 384
                                // bytes.
                                buffer = Partition.malloc(Convert.ToUInt32(Marshal.SizeOf(typeof(PartitionInfo))) *
                                                        Repair_Impl.Instance.m_BCD_Partitions_dii);
                                cursor = buffer;
                                uint mbootGuidPartitionSize = 0;
                                // Fills the buffer with GUID partition entries read through the
                                // BCD module path. The entry count passed in matches the count the
                                // buffer was sized for.
                                NativeMethods.GetGUIDPartitionEntryArray(
                                    Repair_Impl.Instance.m_BCD_pwsModuleFilenameToBoot, 1,
                                    (int)Repair_Impl.Instance.m_BCD_Partitions_dii, buffer, 0x0a00000, 0,
                                    ref mbootGuidPartitionSize);

                                // Reads the entries in order. The cursor moves forward by one
                                // structure size after each entry that passes the check.
                                for (uint i = 0; i < Repair_Impl.Instance.m_BCD_Partitions_dii; i++)
                                {
                                    var partitionInfo =
                                        Marshal.PtrToStructure(cursor, typeof(PartitionInfo)) as PartitionInfo;
                                    var guid = partitionInfo?.Id;
                                    if (guid == null) continue;

                                    // The first BCD partition whose id is not among the pending
                                    // GUIDs sets boot health to 1 and ends the walk. When
                                    // _createOtherPartitions is null the sequence is null, and no
                                    // entry can fail this test.
                                    if (partsToCreateGuids != null && !partsToCreateGuids.Contains(guid.Value))
                                    {
                                        bootHealth = 1;
                                        _logger.Warn(
                                            $"Failed to checking the bootability after repair. Error Code: 0x{bootHealth.ToString("X8")}");
                                        break;
                                    }

                                    cursor = IntPtr.Add(cursor, Marshal.SizeOf(typeof(PartitionInfo)));
                                }
                            }
                            catch
                            {
                                // Any exception from allocation, the native read or marshalling is
                                // handled like a missing partition: health becomes 1 and the
                                // rebuild list below may be added.
                                bootHealth = 1;
                                _logger.Warn(
                                    $"Failed to checking the bootability after repair. Error Code: 0x{bootHealth.ToString("X8")}");
                            }
                            finally
                            {
                                // Runs on every path, including the break and exceptions, so the
                                // block is released once.
                                Partition.free(buffer);
                            }

                            #region 增加提示InfoMessageBox

                            // Only a failed check (health not 0) with partitions to create adds
                            // the list. Existing text is first separated by a blank line.
                            if (bootHealth != 0 && _createPartitions?.Count > 0)
                            {
                                if (!String.IsNullOrEmpty(_confirmMessageBoxService.Content))
                                {
                                    _confirmMessageBoxService.Content += Environment.NewLine + Environment.NewLine;
                                }

                                _confirmMessageBoxService.Content += DynamicSet.FindText("OperationWarningTip");
                                _confirmMessageBoxService.Content += Environment.NewLine;

                                // Numbers the targets from 1. Two pending creates named C and D
                                // give a tab, "1." and C's path, then a tab, "2." and D's path,
                                // each followed by the localized rebuild text and a newline.
                                for (int j = 0; j < _createPartitions.Count; j++)
                                {
                                    _confirmMessageBoxService.Content +=
                                        $"\t{j+1}.    {DynamicSet.FindText("Target")}{_createPartitions[j].FriendlyPath}    {DynamicSet.FindText("NeedReconstructed")}";
                                    _confirmMessageBoxService.Content += Environment.NewLine;
                                }
                            }

                            #endregion
                        }
                    }
                    else
                    {
                        #region 增加提示InfoMessageBox

                        // Boot health 1 skips the BCD checks entirely and only appends the list of
                        // partitions to rebuild, with the same numbering as above.
                        if (_createPartitions?.Count > 0)
                        {
                            if (!String.IsNullOrEmpty(_confirmMessageBoxService.Content))
                            {
                                _confirmMessageBoxService.Content += Environment.NewLine + Environment.NewLine;
                            }
                            
                            _confirmMessageBoxService.Content += DynamicSet.FindText("OperationWarningTip");
                            _confirmMessageBoxService.Content += Environment.NewLine;
                            
                            for (int j = 0; j < _createPartitions.Count; j++)
                            {
                                _confirmMessageBoxService.Content +=
                                    $"\t{j+1}.    {DynamicSet.FindText("Target")}{_createPartitions[j].FriendlyPath}    {DynamicSet.FindText("NeedReconstructed")}";
                                _confirmMessageBoxService.Content += Environment.NewLine;
                            }
                        }

                        #endregion
                    }
                }
            }
            catch(Exception ex)
            {
                // Both the message and the stack trace are logged, and the caller sees no failure.
                _logger.Error(
                    $"Failed to create RecoveryConfirmMessageBox. Error[{ex.Message}, {ex.StackTrace}]");
            }
        }

        /// <summary>
        /// Each read of the property builds a new command. Its steps run in a fixed order: confirm
        /// and check locks, mark deletes, check intersections, queue extensions, rate each volume,
        /// then pack and send. Any return before the packing step leaves nothing written.
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteGoTo
        {
            get
            {
                return new TS.MvvmLight.Command.DelegateCommand((obj) =>
                {
                    // Repair is enabled once the confirmation of the current choice is put
                    // together; the user is asked with it now, and declining stops the recovery.
                    if (!IsRepairEnable || (!String.IsNullOrEmpty(_confirmMessageBoxService.Content) && _confirmMessageBoxService.ShowDialog() != true))
                    {
                        return;
                    }

                    // Only basic and dynamic disks go on. Any other disk type ends the command
                    // without a message.
                    if (!(SelectedDiskInfo is BasicDiskInfo) && !(SelectedDiskInfo is DynamicDiskInfo))
                    {
                        return;
                    }

                    // One volume locked by BitLocker blocks the whole request, not just that
                    // volume.
                    if (ScanVolumeResult?.Any(i => i.Bitlocker_status == BitLockerStatus.Locked) == true)
                    {
                        _infoMessageBoxService.SetContent(DynamicSet.FindText("RecoveryBitlockerTip"));
                        _infoMessageBoxService.ShowDialog();
                        return;
                    }
                    // A volume locked through VMD blocks the request in the same way, with its own
                    // tip.
                    if (ScanVolumeResult?.Any(i => i.HasLockedThroughVMD) == true)
                    {
                        _infoMessageBoxService.SetContent(DynamicSet.FindText("RecoveryWarningTip"));
                        _infoMessageBoxService.ShowDialog();
                        return;
                    }

                    // Becomes true when any partition of the disk is absent from
                    // PartitionList_Lang. That sends the flow through the intersect check below
                    // even without an intersect error code.
                    bool repairPartitionList = false;
                    if (SelectedDiskInfo is BasicDiskInfo selectedBasickDisk)
                    {
                        // Volumes without a basic or dynamic partition leave ScanVolumeResult
                        // before marking. Every later loop in this command therefore sees only
                        // partition-backed volumes.
                        RemoveNotBasicPart(ScanVolumeResult);
                        foreach (var t in selectedBasickDisk.AllPartitions)
                        {
                            // A partition found in the repair list is kept, and every other one is
                            // marked for deletion. For a disk with partitions A and B, where the
                            // list holds only A, B gets IsToDelete and the flag becomes true.
                            if (PartitionMisc.CheckPartitionInPartitionList(t,
                                    Repair_Impl.Instance.PartitionList_Lang, out uint _))
                            {
                                continue;
                            }

                            t.IsToDelete = repairPartitionList = true;
                        }
                    }
                    else if (SelectedDiskInfo is DynamicDiskInfo dynamicDisk)
                    {
                        RemoveNotBasicPart(ScanVolumeResult);
                        foreach (var t in dynamicDisk.AllPartitions)
                        {
                            if (PartitionMisc.CheckPartitionInPartitionList(t,
                                    Repair_Impl.Instance.PartitionList_Lang, out uint _))
                            {
                                continue;
                            }

                            t.IsToDelete = repairPartitionList = true;
                        }
                    }


                    #region 相交分区信息

                    // IsRepairSuccess is set true on every page load, so this check normally runs.
                    // The error code then picks between the intersect check and the demo limit.
                    if (IsRepairSuccess)
                    {
                        if (ErrorCode == ErrorCode.ERROR_UNREPAIRABLE_PARTITION_LAYOUT ||
                            ErrorCode == ErrorCode.ERROR_INTERSECT_PARTITION || repairPartitionList)
                        {
                            // A false result means an overlapped partition starts the system. The
                            // tip has already been shown, and the command stops with nothing
                            // packed.
                            if (!CreateInterSectPartitonInfo())
                            {
                                return;
                            }
                        }
                        else if (ErrorCode == ErrorCode.ERROR_DEMO_VERSION_LIMITATION)
                        {
                            // Setting Fail raises ViewTypeChanged before the buy dialog is
                            // offered, and the command ends.
                            ViewType = RepairLostViewType.Fail;
                            InvokeDemoRestrictionDialog();
                            return;
                        }
                    }

                    #endregion

                    #region 扩展到提示

                    // For each volume that can extend, its first partition is queued for deletion,
                    // its partition is queued for creation once, and the volume is marked for
                    // deletion.
                    foreach (var t in ScanVolumeResult)
                    {
                        if (t.RecommendToExtend != RecommendToExtend.CAN_EXTEND)
                        {
                            continue;
                        }

                        _deletePartitions.Add(DeletePartition.TransDeletePartition(t.AssociatedPartitions.First()));
                        AddCreatePartitionToList(_createPartitions, t);
                        t.IsToDelete = true;
                    }

                    #endregion

                    #region 破坏的卷信息

                    foreach (var volume in ScanVolumeResult)
                    {
                        // Every volume starts as unsupported. The checks below may overwrite the
                        // tip and set CanBeRecovered.
                        volume.PreserveVolumeTip = DynamicSet.FindText("Unsupported");
                        if (volume.RecommendToExtend == RecommendToExtend.CANNOT_EXTEND)
                        {
                            continue;
                        }

                        // Fresh, valid volumes have each partition's data range checked. Volumes
                        // that are not fresh or not valid are marked recoverable without a check.
                        if (volume.IsFresh && volume.IsValiadVolume)
                        {
                            volume.PreserveVolumeTip = DynamicSet.FindText("ToBeRead");
                            int errorNum = 0;
                            foreach (var partitionInfo in volume.AssociatedPartitions)
                            {
                                // The start is (disk offset + data start) / sector size + 1024 and
                                // the length is data size / sector size. With 512-byte sectors,
                                // offset 1,048,576 and data start 0 give 2048 + 1024 = 3072, and 1
                                // MiB of data gives 2048 sectors.
                                if (!TsChecksum.CheckLdmPartition(SelectedDiskInfo.Index,
                                    (partitionInfo.Disk_offset + partitionInfo.ValidDataStartingOffset)/DiskBase.SectorSize + 1024,
                                    partitionInfo.ValidDataSize/DiskBase.SectorSize))
                                {
                                    ++errorNum;
                                }
                            }

                            // No failed partition marks the volume YES, and all failed marks it
                            // NO. A mix leaves CanBeRecovered as it was, with the to-be-read tip.
                            if (errorNum == 0)
                            {
                                volume.PreserveVolumeTip = DynamicSet.FindText("CanReserveContent");
                                volume.CanBeRecovered = CanBeRecovered.YES;
                            }
                            else if (errorNum == volume.AssociatedPartitions.Count)
                            {
                                volume.PreserveVolumeTip = DynamicSet.FindText("CannotReserveContent");
                                volume.CanBeRecovered = CanBeRecovered.NO;
                            }
                        }
                        else
                        {
                            volume.CanBeRecovered = CanBeRecovered.YES;
                        }
                    }

                    #endregion

                    #region 组装发送数据

                    ProtobufRecovery recovery = new ProtobufRecovery();

                    // New lists over the same DiskInfo objects. The membership is fixed here, but
                    // the disk objects themselves are shared with the page.
                    var oldDisk = new List<DiskInfo>(DiskInfoCollection);
                    var newDisk = new List<DiskInfo>(ExceptInfoCollection);
                    
                    // Clears TransedVolume on each partition of the expected disks before both
                    // layouts are turned into JSON.
                    foreach (var t in newDisk)
                    {
                        t.Partitions?.ForEach(y => y.TransedVolume = null);
                    }

                    // Carries both the current and the expected layouts, followed by the three
                    // pending lists converted to their transfer forms.
                    recovery.DiskInfos = DiskInfoManager.SetDiskInfoToJson(oldDisk, newDisk);
                    recovery.DeletedPartitions = DeletePartition.TransDeletePartitionCollections(_deletePartitions);
                    recovery.CreatedPartitions = CreatePartition.TransCreatePartitionCollections(_createPartitions);
                    recovery.CreateOtherPartitions = CreateOtherPartition.TransCreateOtherPartitionCollections(
                        _createOtherPartitions);
                    // Byte offsets become sector numbers. With 512-byte sectors, 1,048,576 bytes
                    // gives sector 2048.
                    recovery.StartOffset = StartExtendOffset / UnitAdapter.SectorSize;
                    recovery.EndOffset = EndExtendOffset / UnitAdapter.SectorSize;

                    #region 修改其他分区卷的信息

                    // Every recommended volume adds its partition ids to the conversion list of
                    // the message.
                    foreach (var t in ScanVolumeResult)
                    {
                        if (!t.IsRecommend)
                        {
                            continue;
                        }

                        VolumeManager.TransRecoveryVolumeList(recovery.ConvertOtherPatitions,
                            t.AssociatedPartitions.Select(i => i.Id).ToList());
                    }

                    // Only partitions of the expected disks whose TransedVolume is set contribute,
                    // each adding the ids of that volume's partitions.
                    foreach (var t in newDisk.SelectMany(i => i.Partitions).Select(i => i.TransedVolume)
                        .Where(i => i != null))
                    {
                        VolumeManager.TransRecoveryVolumeList(recovery.ConvertOtherPatitions,
                            t.AssociatedPartitions.Select(i => i.Id).ToList());
                    }

                    #endregion

                    #region 创建另一种包括xml文件的命令

                    // Wraps the recovery JSON in a command that also names the module, the package
                    // and CPU sizes and the disk index. The command is then serialised to XML.
                    RepairAndOptKernelHandler repairAndOptKernelHandler = new RepairAndOptKernelHandler();
                    repairAndOptKernelHandler.CtrlCmd = (int) ControlCmdType.REPAIRANDOPT;
                    repairAndOptKernelHandler.Data =
                        Convert.ToString(
                            recovery.ToJson());
                    repairAndOptKernelHandler.Module = (int) ModuleIdType.PARTITIONMGR;
                    repairAndOptKernelHandler.PackageSize = Convert.ToString(MemSetPage.GetPkgSize());
                    repairAndOptKernelHandler.CPUSize = Convert.ToString(MemSetPage.GetCpuSize());
                    repairAndOptKernelHandler.DiskNumber = SelectedDiskInfo.Index;

                    string content = repairAndOptKernelHandler.ToXml();

                    #endregion

                    // The XML goes to a named file in the repair directory before navigation. The
                    // confirmation page receives the recovery object itself through IoC.
                    File.WriteAllText(directoryGetter.GetFile(RepairAndOptKernelHandler.RepairXmlFileName)
                        .FullName, content);

                    _logger.Info("Send Parameters {0}", recovery.ToJson());

                    IoC.Get<ConfirmRecoveryVM>().Data = recovery;

                    // Records the repair operation type for the main page, then opens the
                    // confirmation page through NotifyGoToOtherPage.
                    BackToMainOptTypePara = (int)RepairLostOperateType.REPAIR;
                    NotifyGoToOtherPage(new PageInfo(PageType.ConfirmRecoveryPage, PageType.FindOrRecoveryPartitionPage, this));


                    #endregion
                });
            }
        }

        /// <summary>
        /// Ignored while a refresh runs. With no pending deletes it returns to the main page on the
        /// Ready view, otherwise on the Info view.
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteBack
        {
            get
            {
                return new TS.MvvmLight.Command.DelegateCommand((obj) =>
                {
                    if (IsRefreshing) return;

                    if (_deletePartitions.Count == 0)
                    {
                        BackToMain(RepairLostViewType.Ready);
                    }
                    else
                    {
                        BackToMain(RepairLostViewType.Info);
                    }
                });
            }
        }

        /// <summary>
        /// Puts together the confirmation text. CreateConfirmMessageBox resets it, and the BIOS
        /// header and tail checks, the system-partition tips, the recovery-effects analysis and the
        /// intersect notice then add to it. Empty text enables repair at once. Otherwise a timer
        /// enables repair after 500 ms, and ExecuteGoTo shows the text.
        /// </summary>
        public DelegateCommand<object> ExecuteCheckChange
        {
            get
            {
                return new DelegateCommand<object>((obj) =>
                {
                    CreateConfirmMessageBox();
                    // Distinct tip strings gathered by the header and tail checks. They are later
                    // passed to the recovery-effects analysis.
                    var listValue = new List<string>();

                    #region 手动恢复分区弹框提示内容
                    // Tests the BCD_BIOS bit in either header position value. The tail block below
                    // repeats this with the tail positions.
                    if ((Repair_Impl.Instance.BAD_TABLE_tbHeaderPos & (ushort)BootConfigTypeFlags.BCD_BIOS) != 0 ||
                       (Repair_Impl.Instance.BAD_HEADER_tbHeaderPos & (ushort)BootConfigTypeFlags.BCD_BIOS) != 0)
                    {
                        // Returns a health code and the offset of the bootable partition. A disk
                        // partition is matched by exact equality of its Disk_offset with that
                        // offset.
                        int headerBootHealth = BootRepairImpl.Instance.CheckBIOSBootHealth(out double headerBootableOffset);
                        foreach(var a in SelectedDiskInfo.Partitions)
                        {
                            if(a is BasicPartitionInfo)
                            {
                                BasicPartitionInfo bpart = a as BasicPartitionInfo;
                                if(bpart.Disk_offset == headerBootableOffset)
                                {
                                    if (headerBootHealth==0)
                                    {
                                        // Adds the notice, then each tip preceded by a full-width
                                        // comma, then the manual-recovery text. Tips X and Y give
                                        // the notice, "，X，Y" and the manual text.
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("rec_notice");
                                        string[] tips = bpart.GUString;
                                        foreach (var tip in tips)
                                        {
                                            // A tip already in listValue is not added again, but
                                            // it is still appended to the text.
                                            if (!listValue.Any(t => tip == t))
                                            {
                                                listValue.Add(tip);
                                            }
                                            _confirmMessageBoxService.Content += ("，" + tip);
                                        }
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("rec_tip_manual_recover");

                                        // The BCD partitions are marked as system partitions and
                                        // handed to the info box with the text so far. The system
                                        // tip is appended only after the info box content was set.
                                        BcdPartitionReader bcdReader =
                                              new BcdPartitionReader(Repair_Impl.Instance.m_BCD_Partitions_dii);
                                        List<DeletePartition> partitions = DeletePartition.TransDeletePartitions(bcdReader.Partitions);
                                        partitions.ForEach(i=>i.IfSystemPartition = true);
                                        _infoMessageBoxService.SetContent(_confirmMessageBoxService.Content);
                                        _infoMessageBoxService.AddPartitonTipInfomation(partitions, SelectedDiskInfo);
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("system_tip");
                                        // Stops at the first partition that matches the offset
                                        // with health 0, so the notice is added at most once per
                                        // block.
                                        break;
                                    }
                                }

                            }
                            else if (a is DynamicPartitionInfo)
                            {
                                // Dynamic partitions follow the same steps as basic ones: the
                                // offset match, health 0, the notice, the tips and the BCD
                                // hand-off.
                                DynamicPartitionInfo dpart = a as DynamicPartitionInfo;
                                if (dpart.Disk_offset == headerBootableOffset)
                                {
                                    if(headerBootHealth==0)
                                    {
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("rec_notice");
                                        string[] tips = dpart.GUString;
                                        foreach (var tip in tips)
                                        {
                                            if (!listValue.Any(t => tip == t))
                                            {
                                                listValue.Add(tip);
                                            }
                                            _confirmMessageBoxService.Content += ("，" + tip);
                                        }
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("rec_tip_manual_recover");
                                        BcdPartitionReader bcdReader =
                                               new BcdPartitionReader(Repair_Impl.Instance.m_BCD_Partitions_dii);
                                        List<DeletePartition> partitions = DeletePartition.TransDeletePartitions(bcdReader.Partitions);
                                        partitions.ForEach(i => i.IfSystemPartition = true);
                                        _infoMessageBoxService.SetContent(_confirmMessageBoxService.Content);
                                        _infoMessageBoxService.AddPartitonTipInfomation(partitions, SelectedDiskInfo);
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("system_tip");
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The tail position check mirrors the header one. When both bits are set, the
                    // notice can appear twice, while listValue still keeps each tip once.
                    if ((Repair_Impl.Instance.BAD_TABLE_tbTailPos & (ushort)BootConfigTypeFlags.BCD_BIOS) != 0 ||
                        (Repair_Impl.Instance.BAD_HEADER_tbTailPos & (ushort)BootConfigTypeFlags.BCD_BIOS) != 0)
                    {
                        // A second health call, made separately for the tail check, with its own
                        // bootable offset.
                        int tailBootHealth = BootRepairImpl.Instance.CheckBIOSBootHealth(out double tailBootableOffset);
                        foreach (var b in SelectedDiskInfo.Partitions)
                        {
                            if (b is BasicPartitionInfo)
                            {
                                BasicPartitionInfo bpart = b as BasicPartitionInfo;
                                if (bpart.Disk_offset == tailBootableOffset)
                                {
                                    if (tailBootHealth == 0)
                                    {
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("rec_notice");
                                        string[] tips = bpart.GUString;
                                        foreach (var tip in tips)
                                        {
                                            if (!listValue.Any(t => tip == t))
                                            {
                                                listValue.Add(tip);
                                            }
                                            _confirmMessageBoxService.Content += ("，" + tip);
                                        }
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("rec_tip_manual_recover");
                                        BcdPartitionReader bcdReader =
                                              new BcdPartitionReader(Repair_Impl.Instance.m_BCD_Partitions_dii);
                                        List<DeletePartition> partitions = DeletePartition.TransDeletePartitions(bcdReader.Partitions);
                                        partitions.ForEach(i => i.IfSystemPartition = true);
                                        _infoMessageBoxService.SetContent(_confirmMessageBoxService.Content);
                                        _infoMessageBoxService.AddPartitonTipInfomation(partitions, SelectedDiskInfo);
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("system_tip");
                                        break;
                                    }
                                }
                            }
                            else if (b is DynamicPartitionInfo)
                            {
                                DynamicPartitionInfo dpart = b as DynamicPartitionInfo;
                                if (dpart.Disk_offset == tailBootableOffset)
                                {
                                    if (tailBootHealth == 0)
                                    {
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("rec_notice");
                                        string[] tips = dpart.GUString;
                                        foreach (var tip in tips)
                                        {
                                            if (!listValue.Any(t => tip == t))
                                            {
                                                listValue.Add(tip);
                                            }
                                            _confirmMessageBoxService.Content += ("，" + tip);
                                        }
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("rec_tip_manual_recover");
                                        BcdPartitionReader bcdReader =
                                               new BcdPartitionReader(Repair_Impl.Instance.m_BCD_Partitions_dii);
                                        List<DeletePartition> partitions = DeletePartition.TransDeletePartitions(bcdReader.Partitions);
                                        partitions.ForEach(i => i.IfSystemPartition = true);
                                        _infoMessageBoxService.SetContent(_confirmMessageBoxService.Content);
                                        _infoMessageBoxService.AddPartitonTipInfomation(partitions, SelectedDiskInfo);
                                        _confirmMessageBoxService.Content += DynamicSet.FindText("system_tip");
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // 执行破坏分区勾选执行操作时，判断当前的分区修复信息中包含有系统分区，则给出提示
                    if (Repair_Impl.Instance.PartitionList_Lang?.Length > 0)
                    {
                        // Only a Volume argument can match. The null passed from OnScanCompleted
                        // gives an empty set, so these tips then come only from direct checks.
                        var volumeResult = ScanVolumeResult.Where(x => obj is Volume v && v.Name == x.Name && x.IsSelected);
                        foreach (var data in volumeResult)
                        {
                            foreach (var part in data.AssociatedPartitions)
                            {
                                // Looks for an entry of the repair list with the same offset and
                                // size. The result is -1 when there is none.
                                var index = Repair_Impl.Instance.PartitionList_Lang.ToList().FindIndex(
                                    partition => part.Disk_offset == partition.Disk_offset && part.Actual_size == partition.Actual_size);

                                // A selected partition of EFI, NTFS or BIOS boot type that is in
                                // the repair list adds the system tip once per volume, then the
                                // inner loop stops.
                                if (index != -1 && (part.PartitionInfoType == PartitionInfoType.EFI_PARTITION ||
                                                   part.PartitionInfoType == PartitionInfoType.NTFS_PARTITION ||
                                                   part.PartitionInfoType == PartitionInfoType.BIOS_BOOT_PARTITION))
                                {
                                    if (!String.IsNullOrEmpty(_confirmMessageBoxService.Content))
                                    {
                                        _confirmMessageBoxService.Content += Environment.NewLine;
                                    }

                                    _confirmMessageBoxService.Content += DynamicSet.FindText("system_tip");
                                    break;
                                }
                            }
                        }
                    }

                    // Nothing to confirm: repair is enabled at once, and no analysis or timer
                    // follows.
                    if (String.IsNullOrEmpty(_confirmMessageBoxService.Content))
                    {
                        IsRepairEnable = true;
                        return;
                    }



                    // The callback runs for each analysed value. Blank analysis text is skipped,
                    // and other text is added with the localized Recovery label, on a new line
                    // when text already exists.
                    DynamicSet.Instance.AnalyzeRecoveryEffectsFormat(val =>
                    {
                        var result = DynamicSet.AnalyzeDynamicSetFormat(val);
                        if (String.IsNullOrWhiteSpace(result.AnalyzeText)) return;

                        if (!String.IsNullOrEmpty(_confirmMessageBoxService.Content))
                        {
                            _confirmMessageBoxService.Content += Environment.NewLine;
                            _confirmMessageBoxService.Content += DynamicSet.FindText("Recovery");
                            _confirmMessageBoxService.Content += result.AnalyzeText;
                        }
                        else
                        {
                            _confirmMessageBoxService.Content = $"{DynamicSet.FindText("Recovery")}{result.AnalyzeText}";
                        }
                    }, listValue.ToArray());

                    // Runs only when some expected partition is marked deleted. It adds an
                    // intersect notice for a selected system-type partition that is in the repair
                    // list.
                    if (ExceptInfoCollection != null &&
                        ExceptInfoCollection.Any(p => p.Partitions.Any(pp => pp.IfDeleted == true)))
                    {
                        var volumeResult = ScanVolumeResult.Where(x => obj is Volume v && v.Name == x.Name && x.IsSelected);
                        foreach (var data in volumeResult)
                        {
                            foreach (var part in data.AssociatedPartitions)
                            {
                                var index = Repair_Impl.Instance.PartitionList_Lang.ToList().FindIndex(
                                    partition => part.Disk_offset == partition.Disk_offset && part.Actual_size == partition.Actual_size);
                                if (index != -1 && (part.PartitionInfoType == PartitionInfoType.EFI_PARTITION ||
                                                    part.PartitionInfoType == PartitionInfoType.NTFS_PARTITION ||
                                                    part.PartitionInfoType == PartitionInfoType.BIOS_BOOT_PARTITION))
                                {
                                    if (!String.IsNullOrEmpty(_confirmMessageBoxService.Content))
                                    {
                                        _confirmMessageBoxService.Content += Environment.NewLine;
                                    }

                                    // EFI picks the system key and NTFS the NTFS key. Any other of
                                    // the three types, here BIOS boot, picks the BIOS key.
                                    var syspartStr = part.PartitionInfoType == PartitionInfoType.EFI_PARTITION
                                       ? "rec_tip_sys_partition"
                                       : (part.PartitionInfoType == PartitionInfoType.NTFS_PARTITION
                                           ? "rec_tip_ntfs_partition"
                                           : "rec_tip_bios_partition");
                                    // The error code is printed as an unsigned decimal number
                                    // followed by "!", then the localized partition and intersect
                                    // texts.
                                    _confirmMessageBoxService.Content +=
                                      $"{(uint)ErrorCode.ERROR_SYSTEM_PARTITION_WH_P0ECT_INTERSECT}!    {DynamicSet.FindText(syspartStr)}{DynamicSet.FindText("Intersect")}";
                                    break;
                                }
                            }
                        }
                    }



                    // A new timer is made on each run. System.Timers.Timer raises Elapsed on a
                    // thread-pool thread when no synchronizing object is set, and none is set
                    // here.
                    _timer = new Timer(500);
                    _timer.Elapsed+=OnTimerElapsed;
                    _timer.Start();
                });
            }
        }

        public DelegateCommand ExecuteRefresh
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Returns to the first page, sets the refreshing flag that OnUpdateDiskInfo
                    // requires, and clears the last status before reloading.
                    CurrPage = 1;
                    IsRefreshing = true;
                    LastOperationStatus = LastOperationStatus.NoOperation;
                    OnUpdateDiskInfo();
                });
            }
        }

        public DelegateCommand<object> ExecutePerView
        {
            get
            {
                return new DelegateCommand<object>((type) =>
                {
                    // The parameter is turned into text and parsed as the enum's number, so "2"
                    // selects value 2. The same view is ignored, so ViewTypeChanged is not raised
                    // again.
                    if (ViewType == (RepairLostViewType) Int32.Parse(type.ToString()))
                    {
                        return;
                    }

                    ViewType = (RepairLostViewType) Int32.Parse(type.ToString());
                });
            }
        }

        public DelegateCommand ExecuteDropRecovery
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The expected disk with the same index as the selected one. The
                    // extended-partition step and the page rebuild below work on it.
                    var exceptDiskInfo = ExceptInfoCollection.Where(i => i.Index == SelectedDiskInfo.Index)
                        .FirstOrDefault();

                    // A real selected partition is marked deleted on the disk. Without one, the
                    // selected scan volume's conversions are merged into ExceptDiskInfo instead.
                    if (SelectedPartitionInfo != null && !(SelectedPartitionInfo is UnallocatedPartitionInfoBase))
                    {
                        #region 删除分区

                        // The partition is matched on the selected disk by disk offset, data start
                        // and data size all together.
                        var partition = SelectedDiskInfo.Partitions.Where(i =>
                            i.Disk_offset == SelectedPartitionInfo.Disk_offset &&
                            i.ValidDataStartingOffset == SelectedPartitionInfo.ValidDataStartingOffset &&
                            i.ValidDataSize == SelectedPartitionInfo.ValidDataSize).FirstOrDefault();

                        partition.IfDeleted = true;

                        #endregion
                    }
                    else
                    {
                        #region 转换信息

                        // The first scan volume whose name equals the selected volume's name.
                        var result = ScanVolumeResult.Where(i => i.Name == SelectedVolumeResult.Name)
                            .FirstOrDefault();

                        if (result != null && result.ConvertPartitions != null)
                        {
                            foreach (var p in result.ConvertPartitions)
                            {
                                // A partition with the same three values already in ExceptDiskInfo
                                // is skipped, so repeated drops add no duplicate.
                                var hasExist = ExceptDiskInfo.Partitions.Where(i =>
                                    i.Disk_offset == p.Disk_offset &&
                                    i.ValidDataStartingOffset == p.ValidDataStartingOffset &&
                                    i.ValidDataSize == p.ValidDataSize).FirstOrDefault();

                                if (hasExist != null)
                                {
                                    continue;
                                }

                                // Added partitions and volumes are flagged new before they join
                                // the expected disk.
                                p.IfNew = true;
                                ExceptDiskInfo.Partitions.Add(p);
                            }
                        }

                        if (result != null && result.ConvertVolumes != null)
                        {
                            foreach (var v in result.ConvertVolumes)
                            {
                                v.IfNew = true;
                            }
                            // The expected disk's volume list is replaced whole by the conversion
                            // volumes.
                            ExceptDiskInfo.Volumes = null;
                            ExceptDiskInfo.Volumes=result.ConvertVolumes;
                        }

                        if (result != null)
                        {
                            // The conversions are cleared after merging, so dropping the same
                            // volume again adds nothing.
                            result.ConvertPartitions = null;
                            result.ConvertVolumes = null;
                        }

                        #endregion
                    }

                    #region 判断是否需要删除扩展

                    // ExtendType 2 marks the extended container. Without HasExtend it leaves the
                    // expected disk; with HasExtend it only gets the extension annotation.
                    if (!HasExtend)
                    {
                        var extendPartition = exceptDiskInfo.Partitions.Where(i => i.ExtendType == 2).FirstOrDefault();

                        if (extendPartition != null)
                        {
                            exceptDiskInfo.Partitions.Remove(extendPartition);
                        }
                    }
                    else
                    {
                        var extendPartition = exceptDiskInfo.Partitions.Where(i => i.ExtendType == 2).FirstOrDefault();

                        if (extendPartition != null)
                        {
                            extendPartition.Annotation = DynamicSet.FindText("ExtensionedStr");
                        }
                    }

                    #endregion

                    SelectedPartitionInfo = null;
                    CurrPageCollection = null;
                    // The page shows the result of the bad-or-unallocated check over the expected
                    // disk's partitions, and its drive letters are blanked below.
                    CurrPageCollection = new ObservableCollection<DiskInfo>(
                        VolumeManager.CheckIfBadOrUnAllocated(exceptDiskInfo.Partitions,exceptDiskInfo));
                    if (CurrPageCollection != null)
                    {
                        foreach (var disk in CurrPageCollection)
                        {
                            disk.DriveLetter = String.Empty;
                        }
                    }

                    // Every volume sharing the selected volume's name leaves the results, since
                    // the match is by name.
                    ScanVolumeResult = new ObservableCollection<Volume>(ScanVolumeResult.Where(i =>
                        !i.Name.Equals(SelectedVolumeResult.Name)).ToList());

                    // Context menus are taken off the current rows before the view-change handler
                    // rebuilds the grid.
                    foreach (System.Windows.Controls.DataGridRow v in _dataGridScanResult.Items)
                    {
                        v.ContextMenu = null;
                    }

                    // The grid is refilled from the results, so the dropped volume leaves it.
                    OnViewTypeChanged(this, new ViewTypeChangedEventArgs(ViewType));
                });
            }
        }

        public DelegateCommand OpenAiScan
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Only toggles the flag. The refresh raised on a view change updates bindings
                    // to it.
                    IsOnOpenAiScan = !IsOnOpenAiScan;
                });
            }
        }

        public DelegateCommand ExecuteStartRecovery
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Total_size is in bytes, so 500,107,862,016 bytes gives 476,940.02 MiB, which
                    // the cast makes 476,940.
                    CurrPage = 1;
                    ScanType = RepairScanType.FullScan;
                    // The size goes in MiB, cast to int.
                    _diskScan.ScanPartOfDisk(SelectedDiskInfo.Index, (int) (SelectedDiskInfo.Total_size / 1024 / 1024));
                });
            }
        }

        public DelegateCommand ExecuteStartRefresh
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Looks in the main page's list for the selected disk marked offline.
                    IsShowRefresh = true;

                    var diskMisc = BackToMainInfo.DiskInfoCollection.FirstOrDefault(p =>
                        p.Index == SelectedDiskInfo?.Index && p.DiskState == DiskState.OutOfLine);

                    if (diskMisc == null)
                    {
                        // No offline match: the scan failure is recorded, the selected disk is
                        // used and the selection fields are cleared. The navigation then passes a
                        // null SelectedDiskInfo to the main page.
                        ErrorCode = ErrorCode.SCAN_DISK_FAIL;
                        BackToMainInfo.FailReslut = ErrorCode;
                        _customMessageBoxService.SetContent(DynamicSet.FindText("RefreshQuestion"));
                        diskMisc = SelectedDiskInfo;
                        _selectedDiskInfo = null;
                        _selectedPartitionInfo = null;
                    }
                    else
                    {
                        // Offline disk: asks to initialize it. On success the failure state is
                        // cleared, on failure the code message and class names are shown and the
                        // command stops, and declining hides the refresh.
                        _confirmMessageBoxService.SetContent(DynamicSet.FindText("UnInitializedDisk"));
                        if (_confirmMessageBoxService.ShowDialog() == true)
                        {
                            string classNames;
                            // The partition table style is passed as the text of the XmlService
                            // setting.
                            ErrorCode = PartitionCreator.InitializeDisk(diskMisc.Index, out classNames,
                                XmlService.Instance.PartitionTableSet.ToString());
                            if (ErrorCode != ErrorCode.PARTITION_RESULT_SUCCESS)
                            {
                                _infoMessageBoxService.SetContent(ErrorCode.ErrorCodeMessage() + classNames);
                                _infoMessageBoxService.ShowDialog();
                                return;
                            }

                            BackToMainInfo.FailReslut = ErrorCode.PARTITION_RESULT_SUCCESS;
                        }
                        else
                        {
                            BackToMainInfo.IsShowRefresh = false;
                        }
                    }

                    #region BackToMaionInfo的仅刷新信息

                    // The main list is rebuilt with the chosen disk first, followed by clones of
                    // the disks kept from the last load or refresh.
                    BackToMainInfo.DiskInfoCollection = new List<DiskInfo>();
                    BackToMainInfo.DiskInfoCollection.Add(diskMisc);
                    BackToMainInfo.DiskInfoCollection.AddRange(DiskInfoManager.CloneDiskInfos(_tempDiskInfos));

                    // All four main-page flags follow whether this disk is the system disk.
                    BackToMainInfo.IsCanRepair = diskMisc.Is_system_disk;
                    BackToMainInfo.IsRepairEnable = diskMisc.Is_system_disk;
                    BackToMainInfo.IsCanOperate = diskMisc.Is_system_disk;
                    BackToMainInfo.IsScanEnable = diskMisc.Is_system_disk;

                    BackToMainOptTypePara = (int) RepairLostOperateType.REPAIR;
                    NotifyGoToOtherPage(new PageInfo(PageType.MainPage, PageType.FindOrRecoveryPartitionPage, this));

                    #endregion
                });
            }
        }

        public DelegateCommand ExecuteStartRetry
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Only a disk flagged new hands its selection and the expected disks back,
                    // with retry shown. The main page opens in every case.
                    if (SelectedDiskInfo?.IfNew == true)
                    {
                        BackToMainInfo.SelectedDiskInfo = SelectedDiskInfo;
                        BackToMainInfo.DiskInfoCollection = ExceptInfoCollection?.ToList();
                        BackToMainInfo.IsShowRetry = true;
                    }

                    BackToMainOptTypePara = (int) RepairLostOperateType.REPAIR;
                    NotifyGoToOtherPage(new PageInfo(PageType.MainPage, PageType.FindOrRecoveryPartitionPage, this));
                });
            }
        }

        public DelegateCommand<object> ExecuteOtherDiskChecked
        {
            get
            {
                return new DelegateCommand<object>((o) =>
                {
                    // A DiskInfo argument is checked for BitLocker first. Any other argument
                    // passes this check as null.
                    if (CheckBitLockerStatus(this, o as DiskInfo) == false)
                    {
                        return;
                    }

                    if (Repair_Impl.Instance.CheckVMD() == false)
                    {
                        return;
                    }

                    // Joins the indexes of the disks on the current page, so disks 0, 2 and 3 give
                    // "0_2_3".
                    var disks = String.Join("_", CurrPageCollection.Select(i => $"{i.Index}").ToList());

                    // The same argument is parsed through its text as the click type.
                    BackToMainInfo.ClickType = int.Parse(o.ToString());

                    BackToMainOptTypePara = (int) RepairLostOperateType.RECOVERY;

                    BackToMainInfo.CheckedDisks = disks;

                    XmlService.Instance.RecoveryDiskType =MemSetPage.GetDiskStatus(CurrPageCollection);

                    NotifyGoToOtherPage(new PageInfo(PageType.MainPage, PageType.FindOrRecoveryPartitionPage, this));
                });
            }
        }

        public DelegateCommand ExcutePageUpCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The page number stays within 1 and TotalPage. The collection is rebuilt even
                    // when the page does not move.
                    if (CurrPage > 1)
                    {
                        --CurrPage;
                    }
                    
                    // Page 2 with size 10 skips 10 disks and takes the next 10.
                    CurrPageCollection = new ObservableCollection<DiskInfo>(
                        ExceptInfoCollection.Skip((CurrPage - 1) * PageSize).Take(PageSize).ToList());
                });
            }
        }

        public DelegateCommand ExcutePageDownCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    if (CurrPage < TotalPage)
                    {
                        ++CurrPage;
                    }

                    CurrPageCollection = new ObservableCollection<DiskInfo>(
                        ExceptInfoCollection.Skip((CurrPage - 1) * PageSize).Take(PageSize).ToList());
                });
            }
        }

        public DelegateCommand ExcuteScanSelectChanged
        {
            get
            {
                // Walks every grid row and updates the three pending lists for each row. The
                // deletes are collected afresh on each walk. A selected row adds deletes and
                // creations. An unselected row removes them, subject to the system-partition rule.
                return new DelegateCommand((obj) =>
                {
                    // Only deletes are rebuilt on each walk. Creates and other creates are edited
                    // by each row's selection state.
                    _deletePartitions.Clear();
                    foreach (System.Windows.Controls.DataGridRow item in _dataGridScanResult.Items)
                    {
                        #region 枚举类型信息

                        #region Unknown子类型

                        // Volume rows and partition rows are both handled. A partition row is
                        // wrapped into a one-partition volume so the same rules apply.
                        if (item.DataContext is Volume volume)
                        {
                            bool selected = (bool) volume.IsSelected;

                            // The rest of the row logic works on the volume returned by
                            // VolumeManager.TransVolume.
                            var volume2 = VolumeManager.TransVolume(this, volume);

                            if (selected)
                            {
                                _deletePartitions.AddRange(
                                    DeletePartition.TransDeletePartitions(volume2.AssociatedPartitions));
                                AddCreatePartitionToList(_createPartitions, volume2);
                            }
                            else
                            {
                                #region 判断是否为系统卷，是则重置，不是则不执行操作
                                // An unselected row holding an EFI, NTFS or BIOS boot partition
                                // from the repair list is tested against boot health. The cast to
                                // BasicPartitionInfo applies to every associated partition.
                                if (volume2.AssociatedPartitions?.Any(i =>
                                {
                                    uint index;
                                    return PartitionMisc.CheckPartitionInPartitionList((BasicPartitionInfo)i,
                                                                             Repair_Impl.Instance.PartitionList_Lang, out index)
                                                               && (i.PartitionInfoType == PartitionInfoType.EFI_PARTITION
                                                                   || i.PartitionInfoType == PartitionInfoType.NTFS_PARTITION
                                                                   || i.PartitionInfoType == PartitionInfoType.BIOS_BOOT_PARTITION);
                                }) ?? false)
                                {
                                    // A nonzero health empties all three lists, reselects,
                                    // recommends and locks every volume with this name, and ends
                                    // the walk, leaving the later rows unprocessed.
                                    if (BootRepairImpl.Instance.CheckBootHealth() != 0)
                                    {
                                        _deletePartitions.Clear();
                                        _createPartitions.Clear();
                                        _createOtherPartitions.Clear();
                                        var volumeResult =
                                            ScanVolumeResult.Where(x => x.Name == volume.Name);
                                        foreach (var data in volumeResult)
                                        {
                                            data.IsSelected = true;
                                            data.IsRecommend = true;
                                            data.IsEnabled = false;
                                        }
                                        return;
                                    }
                                }
                                #endregion

                                // When any conversion partition is in the repair list, the
                                // matching other-creates are removed, MSR partitions leave the
                                // conversion list, and the rest are queued for deletion.
                                if (volume2.ConvertPartitions?.Count > 0)
                                {
                                    uint index;
                                    if (volume2.ConvertPartitions.Select(i => (BasicPartitionInfo) i)
                                        .Any(i => PartitionMisc.CheckPartitionInPartitionList(i,
                                            Repair_Impl.Instance.PartitionList_Lang, out index)))
                                    {
                                        _createOtherPartitions.RemoveAll(i => volume2.ConvertPartitions
                                                                                  .Select(p => p.Id.ToString())
                                                                                  .Intersect(i.Guids).Count() != 0);
                                        volume2.ConvertPartitions.RemoveAll(i =>
                                            i.Partition_type == PartitionType.MSR_PARTITION);
                                        _deletePartitions.AddRange(
                                            DeletePartition.TransDeletePartitions(volume2.ConvertPartitions));
                                    }
                                }
                                else if (volume2.AssociatedPartitions?.Any(i => (i as BasicPartitionInfo)
                                                                          ?.Partition_type ==
                                                                          PartitionType.MSR_PARTITION) == true)
                                {
                                    // Without conversions, the volume's MSR partitions take their
                                    // other-creates and their deletes out, matched by id text.
                                    var msrPartition = volume2.AssociatedPartitions
                                        .Where(i => (i as BasicPartitionInfo)?.Partition_type ==
                                                    PartitionType.MSR_PARTITION).Select(i => i.Id.ToString());

                                    _createOtherPartitions.RemoveAll(i => msrPartition.Intersect(i.Guids).Count() != 0);
                                    _deletePartitions.RemoveAll(i => msrPartition.Contains(i.Guid.ToString()));
                                }

                                // DeleteVolumeFromList drops this volume's creates and the deletes
                                // of the partitions it keeps. A kept volume is then queued for
                                // creation, while null adds nothing.
                                AddCreatePartitionToList(_createPartitions, DeleteVolumeFromList(volume2));


                                #region 执行删除可能出现新的扩展分区的情况，将分区类型改为EMPTY

                                // Recomputes the expected layout. Each recommended volume's first
                                // partition is written into a fresh copy of the disks, flagged
                                // when the volume spans more than one partition.
                                var scanRecommend = VolumeManager.GetScanRecommend(this);

                                var exceptInfo = DiskInfoManager.TransDiskInfos(DiskInfoCollection);
                                foreach (var v in scanRecommend.Item2)
                                {
                                    var volume1 = VolumeManager.TransVolume(this, v);
                                    if (volume1.AssociatedPartitions?.Count > 0)
                                    {
                                        var partition1 = volume1.AssociatedPartitions.FirstOrDefault();
                                        DiskInfoManager.UpdateParitionInfo(exceptInfo,
                                            new List<PartitionInfo> {partition1},
                                            volume1.AssociatedPartitions.Count > 1);
                                    }
                                }

                                // The layout is recalculated without extended containers and their
                                // logical partitions.
                                var temp = exceptInfo.Partitions.Where(i =>
                                    i.PartitionInfoType != PartitionInfoType.EXT_PARTITION &&
                                    i.PartitionInfoType != PartitionInfoType.EXT_LOGICAL).ToList();

                                DiskInfoManager.CalculationOfDiskParitioning(exceptInfo,
                                    temp, out List<PartitionInfo> result);

                                // Each other-create takes the recalculated partition whose id is
                                // among its Guids. That partition's id is then set to the first of
                                // those Guids and given a new extent.
                                foreach (var v in _createOtherPartitions)
                                {
                                    v.TransedPartition = result.Where(i => v.Guids.Contains(i.Id.ToString()))
                                        .FirstOrDefault();
                                    v.TransedPartition.Id = new Guid(v.Guids.FirstOrDefault());
                                    v.TransedPartition.Extent = new Extent(true, false);
                                }

                                #endregion
                            }
                        }

                        #endregion

                        #region 区分分区对象为基本分区和动态分区

                        else if (item.DataContext is PartitionInfo part)
                        {
                            bool selected = (bool) part.IsSelected;

                            var part2 = VolumeManager.TransPartition(this, part);

                            // The wrapper keeps the partition's conversions, so the conversion and
                            // MSR rules act on part2's own list.
                            var volume2 = new Volume()
                            {
                                ConvertPartitions = part2.ConvertPartitions,
                                AssociatedPartitions = new List<PartitionInfo> {part2}
                            };

                            if (selected)
                            {
                                _deletePartitions.AddRange(
                                    DeletePartition.TransDeletePartitions(volume2.AssociatedPartitions));
                                AddCreatePartitionToList(_createPartitions, volume2);
                            }
                            else
                            {
                                #region 判断是否为系统卷，是则重置，不是则不执行操作
                                if (volume2.AssociatedPartitions?.Any(i =>
                                {
                                    uint index;
                                    return PartitionMisc.CheckPartitionInPartitionList((BasicPartitionInfo)i,
                                                                             Repair_Impl.Instance.PartitionList_Lang, out index)
                                                               && (i.PartitionInfoType == PartitionInfoType.EFI_PARTITION
                                                                   || i.PartitionInfoType == PartitionInfoType.NTFS_PARTITION
                                                                   || i.PartitionInfoType == PartitionInfoType.BIOS_BOOT_PARTITION);
                                }) ?? false)
                                {
                                    if (BootRepairImpl.Instance.CheckBootHealth() != 0)
                                    {
                                        _deletePartitions.Clear();
                                        _createPartitions.Clear();
                                        _createOtherPartitions.Clear();
                                        // Reselection is by the partition's BelongStr, the name of
                                        // the volume it belongs to.
                                        var partResult =
                                            ScanVolumeResult.Where(x => x.Name == part.BelongStr);
                                        foreach (var data in partResult)
                                        {
                                            data.IsSelected = true;
                                            data.IsRecommend = true;
                                            data.IsEnabled = false;
                                        }
                                        return;
                                    }
                                }
                                #endregion

                                if (part2.ConvertPartitions?.Count > 0)
                                {
                                    uint index;
                                    if (part2.ConvertPartitions.Select(i => (BasicPartitionInfo) i)
                                        .Any(i => PartitionMisc.CheckPartitionInPartitionList(i,
                                            Repair_Impl.Instance.PartitionList_Lang, out index)))
                                    {
                                        _createOtherPartitions.RemoveAll(i => part2.ConvertPartitions
                                                                                  .Select(p => p.Id.ToString())
                                                                                  .Intersect(i.Guids).Count() != 0);
                                        part2.ConvertPartitions.RemoveAll(i =>
                                            i.Partition_type == PartitionType.MSR_PARTITION);
                                        _deletePartitions.AddRange(
                                            DeletePartition.TransDeletePartitions(part2.ConvertPartitions));
                                    }
                                }
                                else if (volume2.AssociatedPartitions?.Any(i => (i as BasicPartitionInfo)
                                                                          ?.Partition_type ==
                                                                          PartitionType.MSR_PARTITION) == true)
                                {
                                    var msrPartition = volume2.AssociatedPartitions
                                        .Where(i => (i as BasicPartitionInfo)?.Partition_type ==
                                                    PartitionType.MSR_PARTITION).Select(i => i.Id.ToString());

                                    _createOtherPartitions.RemoveAll(i => msrPartition.Intersect(i.Guids).Count() != 0);
                                    _deletePartitions.RemoveAll(i => msrPartition.Contains(i.Guid.ToString()));
                                }

                                AddCreatePartitionToList(_createPartitions, DeleteVolumeFromList(volume2));
                            }
                        }

                        #endregion

                        #endregion
                    }

                    // 执行破坏分区勾选执行操作时，判断当前的分区修复信息中是否包含有系统分区
                    // 是则重置恢复其他分区，否则不执行操作
                    if (Repair_Impl.Instance.PartitionList_Lang?.Length > 0)
                    {
                        // A final pass: the first unselected volume with a system-type partition
                        // in the repair list ends the method. Only a nonzero boot health also
                        // clears the lists and relocks the owning volumes.
                        foreach (var v in ScanVolumeResult.Where(i => i.IsSelected == false))
                        {
                            foreach (var part in v.AssociatedPartitions)
                            {
                                var index = Repair_Impl.Instance.PartitionList_Lang.ToList().FindIndex(
                                    partition => part.Disk_offset == partition.Disk_offset && part.Actual_size == partition.Actual_size);

                                if (index != -1 && (part.PartitionInfoType == PartitionInfoType.EFI_PARTITION ||
                                    part.PartitionInfoType == PartitionInfoType.NTFS_PARTITION ||
                                    part.PartitionInfoType == PartitionInfoType.BIOS_BOOT_PARTITION))
                                {
                                    if (BootRepairImpl.Instance.CheckBootHealth() != 0)
                                    {
                                        _deletePartitions.Clear();
                                        _createPartitions.Clear();
                                        _createOtherPartitions.Clear();
                                        var partResult =
                                            ScanVolumeResult.Where(x => x.Name == part.BelongStr);
                                        foreach (var data in partResult)
                                        {
                                            data.IsSelected = true;
                                            data.IsRecommend = true;
                                            data.IsEnabled = false;
                                        }
                                    }
                                    // Returns whatever the boot health, so only one such partition
                                    // is ever considered.
                                    return;
                                }
                            }
                        }
                    }
                });
            }
        }

        #endregion

        public RepairLostViewType ViewType
        {
            get => _viewType;
            // Raises ViewTypeChanged on every assignment, even when the value does not change.
            set
            {
                _viewType = value;
                ViewTypeChanged?.Invoke(this, new ViewTypeChangedEventArgs(value));
            }
        }

        public RepairLostOperateType OperateType { get; set; }

        public ObservableCollection<DiskInfo> DiskInfoCollection { get; set; }

        public ObservableCollection<Volume> ScanVolumeResult { get; set; }

        public ObservableCollection<Volume> EmptyVolumeResult { get; set; }

        public DiskInfo ExceptDiskInfo { get; set; }
        public DiskInfo ShowExceptDiskInfo { get; set; }

        public PartitionInfo SystemPartition { get; set; }

        public PartitionInfo LocalPartition { get; set; }

        public PartitionInfo EfiPartition { get; set; }

        public PartitionInfo MSRPartition { get; set; }

        public ErrorCode FailReslut { get; set; }

        /// <summary>
        /// 当前页是否能点击扫描，选择恢复分区，合并分区和刷新页面操作
        /// </summary>
        public bool IsCanClickRecovery { get; set; }
        /// <summary>
        /// 当前修复是否成功
        /// </summary>
        public bool IsRepairSuccess { get; set; }

        /// <summary>
        /// 当前修复进度大小
        /// </summary>
        public double Progress { get; set; }

        public double ScanSize { get; set; }

        public double TotalScanSize { get; set; }

        public RepairScanType ScanType { get; set; }

        public bool IsCanRepair { get; set; }

        public bool IsRepairEnable { get; set; }

        public bool IsCanOperate { get; set; }

        public bool IsScanEnable { get; set; }

        public bool IsShowRefresh { get; set; }

        public double StartExtendOffset { get; set; }

        public double EndExtendOffset { get; set; }

        public bool HasExtend { get; set; }

        public bool IsShowRetry { get; set; }

        public bool IsOnOpenAiScan { get; set; }

        public bool IsEnableAIScan { get; set; }

        public ScanType CurrentScanType { get; set; }

        public bool IsFullScanComplete { get; set; }

        public bool IsCanSelectRecoveryToOwner { get; set; }

        public bool IsCanSelectRecoveryToOther { get; set; }

        public bool IsCheckRecoveryToOwner { get; set; }

        public ObservableCollection<DiskInfo> ExceptInfoCollection { get; set; }

        public ObservableCollection<DiskInfo> CurrPageCollection { get; set; }

        public bool IsRefreshing { get; set; }
        public Visibility RefreshVisibility { get; set; }

        public int CurrPage { get; set; }

        public int TotalPage { get; set; }

        #region 对外的事件

        public FindOrRecoveryPartitionVM()
        {
            _deletePartitions = new List<DeletePartition>();
            _createPartitions = new List<CreatePartition>();
            _createOtherPartitions = new List<CreateOtherPartition>();
            ScanVolumeResult = new ObservableCollection<Volume>();

            // The page listens to its own view changes and to scan progress. Volumes found and
            // scan completion both arrive through _diskScan.
            ViewTypeChanged += OnViewTypeChanged;
            _diskScan.VolumeFound += OnVolumeFound;
            _diskScan.Completed += OnScanCompleted;
        }

        #region 事件函数

        #region 页面流转

        protected override void OnPageLoaded()
        {
            IsCanClickRecovery = false;
            HardwareHelper.ReadDisksIfNone();
            // Holds the same list object as the main page's AllDiskInfos until a refresh gives it
            // a new list.
            _tempDiskInfos = BackToMainInfo.AllDiskInfos;

            // Disks are sorted by index before the page collection is built from them.
            BackToMainInfo.DiskInfoCollection = BackToMainInfo.DiskInfoCollection?.OrderBy(i => i.Index).ToList();
            DiskInfoCollection = new ObservableCollection<DiskInfo>(BackToMainInfo.DiskInfoCollection);
            // Reset on every load. ExecuteGoTo depends on it to reach the intersect and demo
            // checks.
            IsRepairSuccess = true;
            // A new view starts with an empty table: the found volumes are shown again.
            OnViewTypeChanged(this, new ViewTypeChangedEventArgs(ViewType));

            // Full scans and recovery-partition scans each handle their own outcome. With the scan
            // type None, loading only sets up the lists and the grid.
            if (ScanType == RepairScanType.FullScan)
            {
                if (ViewType == RepairLostViewType.Fail)
                {
                    // When RepairKeepClosingCount equals the literal "keepclosing", the failure
                    // text omits the communication error code.
                    if (String.Equals(RepairKeepClosingCount, "keepclosing"))
                    {
                        _infoMessageBoxService.SetContent(DynamicSet.FindText("RecoveryFail"));
                    }
                    else
                    {
                        _infoMessageBoxService.SetContent($"{DynamicSet.FindText("RecoveryFail")}" +
                                                          $"{DynamicSet.FindText("CommunicationFailure")}({ErrorCode.ErrorCodeMessage()})");
                    }
                    _infoMessageBoxService.ShowDialog();
                }
                else
                {
                    if (String.Equals(RepairKeepClosingCount, "keepclosing"))
                    {
                        _infoMessageBoxService.SetContent(DynamicSet.FindText("RecoveryAbortAnotherOpt"));
                        _infoMessageBoxService.ShowDialog();
                    }
                    else
                    {
                        // With no stored partial results, the page goes to Ready and stores its
                        // own. Otherwise it goes to Info, checks boot health, stores the results,
                        // and then goes home or confirms.
                        if (BackToMainInfo.PartialScannserResultExceptInfo == null)
                        {
                            ViewType = RepairLostViewType.Ready;
                            BackToMainInfo.PartialScannserResultExceptInfo = PartialScannserResultExceptInfo;
                            BackToMainInfo.PartialScannserResultInfo = PartialScannserResultInfo;
                        }
                        else
                        {
                            ViewType = RepairLostViewType.Info;
                            int bootHealth = BootRepairImpl.Instance.CheckBootHealth();
                            // As in CreateConfirmMessageBox, only a health other than 0 or 1 is
                            // reported, in eight-digit hex.
                            if (bootHealth != 0 && bootHealth != 1)
                            {
                                _infoMessageBoxService.SetContent(
                                    $"{ErrorCode.ERROR_PARTITION_UNABLE_LAUNCH_WINDOWS.ErrorCodeMessage()}" +
                                    $"(0x{bootHealth.ToString("X8")})," );
                                _infoMessageBoxService.ShowDialog();
                            }

                            BackToMainInfo.PartialScannserResultExceptInfo = PartialScannserResultExceptInfo;
                            BackToMainInfo.PartialScannserResultInfo = PartialScannserResultInfo;
                            

                            // Not recovering onto the same disk: the main page is told the repair
                            // succeeded and which disk to refresh, and it opens.
                            if (IsCheckRecoveryToOwner == false)
                            {
                                BackToMainInfo.IsRepairSuccess = true;
                                BackToMainInfo.DiskToRefresh = new List<DiskInfo> {SelectedDiskInfo};

                                BackToMainOptTypePara = (int) RepairLostOperateType.REPAIR;
                                NotifyGoToOtherPage(new PageInfo(PageType.MainPage, PageType.FindOrRecoveryPartitionPage,
                                    this));
                            }
                            else
                            {
                                #region 调用CreateConfirmMessageBox方法执行检查

                                // Recovering onto the same disk: a success box is shown and the
                                // recorded status becomes 1.
                                _confirmMessageBoxService.SetContent(DynamicSet.FindText("RepairSucceeded"));
                                _confirmMessageBoxService.ShowDialog();
                                XmlService.Instance.RepairOrRecoveryStatus = 1;
                                IsRepairSuccess = true;

                                #endregion
                            }


                            // Runs on both paths, and itself does nothing when there is no disk or
                            // health is 0.
                            RepairBootableSystem();

                            // Adds another handler to the shared delegate. When a later recovery
                            // dialog fires it, the current ErrorCode is recorded as an int and the
                            // repair logs are written and flushed.
                            _recoveried += (s, args) =>
                            {
                                XmlService.Instance.RepairOrRecoveryStatus = (int) ErrorCode;
                                var repairLogger = new RepairLogger();
                                repairLogger.WriteRepairInformation();
                                repairLogger.WriteRepairSuccessLog(SelectedDiskInfo?.RoughStyle);
                                repairLogger.FlushLogger();
                            };
                        }
                    }
                }
            }
            else if (ScanType == RepairScanType.RecoveryPartition)
            {
                if (String.Equals(RepairKeepClosingCount, "keepclosing"))
                {
                    _infoMessageBoxService.SetContent(DynamicSet.FindText("RecoveryAbortAnotherOpt"));
                    _infoMessageBoxService.ShowDialog();
                }
                else
                {
                    ViewType = RepairLostViewType.Info;
                    // A closed window can't be shown again, so each recovery gets a dialog of its own.
                    PartitionRecoveryDialog partitionRecoveryDialog = new PartitionRecoveryDialog { DataContext = this };
                    // The dialog gets every handler added to _recoveried so far.
                    partitionRecoveryDialog.Recoveried += _recoveried;
                    // Only an explicit false stops here. A null dialog result goes on like true.
                    if (partitionRecoveryDialog.ShowDialog() == false)
                    {
                        return;
                    }

                    // Any expected partition that is both a system partition and marked deleted
                    // gives every scan volume a tip, chosen by whether the error code is the
                    // system-intersect code.
                    if (ExceptInfoCollection != null &&
                        ExceptInfoCollection.Any(p =>
                            p.Partitions.Any(pp => pp.Is_system_partition == true && pp.IfDeleted == true)))
                    {
                        foreach (var pt in ScanVolumeResult)
                        {
                            foreach (var part in pt.AssociatedPartitions)
                            {
                                if (ErrorCode == ErrorCode.ERROR_SYSTEM_PARTITION_WH_P0ECT_INTERSECT)
                                {
                                    pt.PreserveVolumeTip = DynamicSet.FindText("Unsupported");
                                }
                                else
                                {
                                    pt.PreserveVolumeTip = DynamicSet.FindText("CannotReserveContent");
                                }
                            }
                        }

                        _confirmMessageBoxService.SetContent(DynamicSet.FindText("SelectRepairOrRecovery"));
                    }
                    else
                    {
                        // The numeric flag is compared with the UEFI flag's value, and the result
                        // picks which recovery text the confirmation shows.
                        _confirmMessageBoxService.SetContent(Repair_Impl.Instance.m_BCD_pdwMFC >=
                                                             (uint) BootConfigTypeFlags.BCD_UEFI
                            ? DynamicSet.FindText("ThisToolCanRecoveryPartition")
                            : DynamicSet.FindText("PartitionDataRecover"));

                        _confirmMessageBoxService.ShowDialog();
                        IsRepairSuccess = true;
                    }
                }
            }
        }

        /// <summary>
        /// Leaving the page ends what its scan type asked for, so the next visit does not repeat it.
        /// </summary>
        protected override void OnPageUnLoaded()
        {
            base.OnPageUnLoaded();
            ScanType = RepairScanType.None;
        }

        /// <summary>
        /// Does nothing unless a refresh is running. ExecuteRefresh sets the flag, and this method
        /// clears it on both exits.
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
            if (!IsRefreshing)
            {
                return;
            }

            // Reads the application's disks, or the first item of the exported XML data when
            // returning to the disk list.
            var listDisks = !XmlService.Instance.IsBackToDiskPartList
                ? App.DiskInfoCollection.Disks.ToList()
                : getMe.Export<XmlExportExample>(XmlExportExample.ExportValue).Item1;

            var existDiskInfos = DiskScan.UpdateDiskListWithLostParitions(listDisks);

            #region 转换成新的集合

            var dynamicDiskList = InitializeService.Instance.GetDynamicDisk();

            var existDiskInfos_copy = new List<DiskInfo>();

            foreach (var disk in existDiskInfos)
            {
                if (disk == null)
                {
                    continue;
                }

                // DynamicDisk过滤。
                if (disk.Is_dynamic)
                {
                    // Dynamic disks are left out when they have index 0 or when the media check
                    // reports them as dynamic disks.
                    if ((0 == disk.Index ||
                         DiskMediaType.DynamicDisk == DiskTypeHelper.CheckDiskMediaType(disk, dynamicDiskList)))
                    {
                        continue;
                    }
                }

                existDiskInfos_copy.Add(disk);
            }

            // Partition changes are applied to the filtered list before it is logged.
            existDiskInfos_copy = DiskScan.GetChangedDiskListWithPartitions(existDiskInfos_copy);

            #endregion

            _logger.Info("After Refresh Disk Info");
            _logger.Info(existDiskInfos_copy.ToArray().ToJson());

            // An empty result returns before any list is cleared. The previous lists stay in place
            // and the refresh ends.
            if (existDiskInfos_copy.Count == 0)
            {
                IsRefreshing = false;
                return;
            }

            // The main page's lists are cleared only after a non-empty result, so a refresh that
            // finds no disks changes nothing.
            BackToMainInfo.DiskInfoCollection.Clear();
            BackToMainInfo.IsShowRefresh = false;


            // AllDiskInfos takes every refreshed disk, including new and deleted ones.
            BackToMainInfo.AllDiskInfos.Clear();
            BackToMainInfo.AllDiskInfos.AddRange(existDiskInfos_copy);

            DiskInfoCollection.Clear();
            // A new list, so the cache no longer shares the main page's AllDiskInfos object.
            _tempDiskInfos = new List<DiskInfo>();
            // Disks neither new nor deleted have their partition flags cleared and go to the main
            // list and the cache. Deleted disks appear only in AllDiskInfos.
            foreach (var t in existDiskInfos_copy.Where(t => !t.IfNew && !t.IfDeleted))
            {
                foreach (var t1 in t.Partitions)
                {
                    t1.IfNew = false;
                    t1.IfDeleted = false;
                }

                BackToMainInfo.DiskInfoCollection.Add(t);
                _tempDiskInfos.Add(t);
            }

            // New disks lose their new flags and are listed on this page only.
            foreach (var t in existDiskInfos_copy.Where(t => t.IfNew))
            {
                t.IfNew = false;
                foreach (var t1 in t.Partitions)
                {
                    t1.IfNew = false;
                }

                DiskInfoCollection.Add(t);
            }

            IsRefreshing = false;
        }

        #endregion


        #region 转换方法

        /// <summary>
        /// 将集合分成groupNum组分别进行计算
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="myList"></param>
        /// <param name="groupNum"></param>
        /// <returns></returns>
        public static List<List<T>> GetGroupLists<T>(List<T> myList, int groupNum)
        {
            // Returns null for a null or empty list or a non-positive group count. Otherwise it
            // returns exactly groupNum consecutive slices.
            if (myList == null || myList.Count == 0 || groupNum <= 0)
            {
                return null;
            }

            List<List<T>> result = new List<List<T>>();
            // The first remainder slices each take one extra item. Ten items in three groups give
            // remainder 1 and quotient 3, so slices of 4, 3 and 3 starting at 0, 4 and 7.
            int remainder = myList.Count % groupNum;
            int quotient = (myList.Count - remainder) / groupNum;
            int offSet = 0;

            // With more groups than items, the trailing slices are empty. Two items in three
            // groups give sizes 1, 1 and 0.
            for (int i = 0; i < groupNum; i++)
            {
                List<T> value;
                if (remainder > 0)
                {
                    value = myList.GetRange(i * quotient + offSet, quotient + 1);
                    remainder--;
                    offSet++;
                }
                else
                {
                    value = myList.GetRange(i * quotient + offSet, quotient);
                }

                result.Add(value);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// 创建未分配分区
        /// </summary>
        /// <returns></returns>
        public PartitionInfo CreateUnallocatedPart(double minOffest, double maxOffest, DiskInfo diskInfo)
        {
            // The id is Guid.Empty, which ConvertPartitionToVolume treats as an unallocated part.
            PartitionInfo info = new PartitionInfo();
            info.Id = Guid.Empty;
            info.Type = new Guid("db97dba9-0840-4bae-97f0-ffb9a327c7e1");
            // The start is one sector past minOffest, and the size is the full span. With min
            // 1,048,576, max 2,097,152 and 512-byte sectors, that gives offset 1,049,088 and size
            // 1,048,576.
            info.Disk_offset = (long)(minOffest + diskInfo.Sector_size);
            info.Actual_size = (long) (maxOffest - minOffest);
            info.ValidDataSize = 0;
            info.ValidDataStartingOffset = 0;
            info.IfAllowedModify = info.IfNew = info.IfDeleted = info.IfPrimary = false;
            info.Extent = new Extent(false, false);
            info.PartId = LetterEnum.NULL;
            info.Partition_type = PartitionType.UNALLOCATED_PARTITION;
            info.PartitionInfoType = PartitionInfoType.UNKNOWN_PARTITION;
            info.OriginPatitionInfoType = PartitionInfoType.UNKNOWN_PARTITION;
            return info;
        }

        /// <summary>
        /// 合并未分配分区，只更新与原磁盘信息集合和差集信息集合
        /// </summary>
        /// <param name="disk"></param>
        /// <returns></returns>
        public DiskInfo MergeUnlocatePart(DiskInfo disk)
        {
            // The result is a deep copy of the disk. Each path returns that copy, including the
            // early exit.
            var diskInfo = disk.DeepCopy();
            // Unknown-type parts with a positive size, in offset order.
            var unLocatdPart = disk.Partitions.Where(i =>
                    i.PartitionInfoType == PartitionInfoType.UNKNOWN_PARTITION && i.Actual_size > 0)
                .OrderBy(i => i.Disk_offset).ToList();

            // With zero or one such part, nothing needs merging.
            if (unLocatdPart.Count <= 1) return diskInfo;
            // 需要合并
            var firstLocatePart = unLocatdPart.First();
            // The later parts' sizes are added to the lowest-offset one, so parts of 100 and 50
            // give 150.
            unLocatdPart.Skip(1).ToList()
                .ForEach(i => firstLocatePart.Actual_size += i.Actual_size);

            #region 清理数据：与该未分配分区相交的扩展分区或扩展逻辑分区全部删除

            List<DeletePartitionInfo_lang> deletePartition = new List<DeletePartitionInfo_lang>();
            // Picks extended and logical entries from the recovery list that do not start at the
            // merged part and end before its end.
            if (Repair_Impl.Instance.RecoverPartitionList_lang?.Length > 0)
            {
                deletePartition = Repair_Impl.Instance.RecoverPartitionList_lang.ToList().Where(
                    i => i.startingOffset != firstLocatePart.Disk_offset &&
                         i.startingOffset + i.validDataSize < firstLocatePart.Disk_offset + firstLocatePart.Actual_size &&
                         (i.partitionInfoType == PartitionInfoType.EXT_PARTITION ||
                          i.partitionInfoType == PartitionInfoType.EXT_LOGICAL)).ToList();
            }

            if (diskInfo != null)
            {
                // Partition starts of the copy not already queued for deletion, then without those
                // of the picked extended entries.
                var deleteList = _deletePartitions.Select(i => i.Start_offset);
                var originPartitionsList = DiskInfoManager.GetAllPartitionInfoOfDisk(diskInfo)
                    .Select(i => i.Disk_offset).Where(i => !deleteList.Contains(i)).OrderBy(i => i).ToList();

                var reservedWithoutDelete = originPartitionsList.Where(i =>
                    deletePartition.All(d => d.startingOffset != i)).ToList();

                // Each range runs from a partition's start to start plus actual size, for the
                // volumes flagged as intersected.
                List<long[]> intersectedRanges = new List<long[]>();
                foreach (var volume in ScanVolumeResult)
                {
                    if (!volume.IsIntersectedPartiton)
                    {
                        continue;
                    }

                    foreach (BasicPartitionInfo p in volume.AssociatedPartitions)
                    {
                        intersectedRanges.Add(new[]
                        {
                            p.Disk_offset, p.Actual_size + p.Disk_offset
                        });
                    }
                }

                // Counts unknown partitions across recommended volumes, so the second one can be
                // told apart below.
                int swap = 0;
                foreach (var volume in ScanVolumeResult)
                {
                    if (!volume.IsRecommend)
                    {
                        continue;
                    }

                    foreach (var part in volume.AssociatedPartitions.Where(i =>
                        i.PartitionInfoType == PartitionInfoType.UNKNOWN_PARTITION))
                    {
                        ++swap;
                        // A reserved start overlaps when it lies before the part's data end and,
                        // moved by the disk's delta offset, lies after the part's start.
                        if (reservedWithoutDelete.Any(i => i < part.Disk_offset + part.ValidDataSize &&
                                                           i + PartitionMoveService.GetDeltaOffset(SelectedDiskInfo) >
                                                           part.Disk_offset))
                        {
                            // Under those MemSetPage system checks, the second unknown partition
                            // counted is skipped.
                            if (((MemSetPage.IsLowerCurrentSystem("windows10") &&
                                  !MemSetPage.IsLowerCurrentSystem("windows8"))
                                 || MemSetPage.Is2K3System())
                                && swap == 2)
                            {
                                continue;
                            }

                            foreach (var value in intersectedRanges)
                            {
                                // Overlap of the part with an intersected range. A part at 100 to
                                // 300 and a range at 200 to 500 give min 200 and max 300, and an
                                // empty overlap is skipped.
                                var min = Math.Max(part.Disk_offset, value[0]);
                                var max = Math.Min(part.Disk_offset + part.ValidDataSize, value[1]);
                                if (max <= min)
                                {
                                    continue;
                                }

                                // Both ends are moved by the disk's delta offset before the side
                                // checks.
                                min += PartitionMoveService.GetDeltaOffset(SelectedDiskInfo);
                                max += PartitionMoveService.GetDeltaOffset(SelectedDiskInfo);
                                // A moved overlap lying wholly after the part's data end, or
                                // wholly before its start, is skipped unless the part passes the
                                // dynamic-to-basic check.
                                if (min >= part.Disk_offset + part.ValidDataSize/*在左侧未包含的颠倒分区*/ &&
                                    !VolumeManager.CheckIfDynamicToBasic(part))
                                {
                                    continue;
                                }

                                if (max <= part.Disk_offset/*在右侧未包含的颠倒分区*/ &&
                                    !VolumeManager.CheckIfDynamicToBasic(part))
                                {
                                    continue;
                                }

                                // The first qualifying range queues the part for deletion with the
                                // extension annotation. The loop then stops, so each part is
                                // queued at most once.
                                var deletePa = DeletePartition.TransDeletePartition(part);
                                deletePa.Annotation = DynamicSet.FindText("ExtensionedStr");
                                _deletePartitions.Add(deletePa);
                                break;
                            }
                        }
                    }
                }
            }

            #endregion

            return diskInfo;
        }

        public PartitionInfo ConvertVolumeToPartition(Volume volume)
        {
            // A volume with partitions yields its first one. Otherwise a partition is built with
            // the extension text and the two extend flags.
            if (volume.AssociatedPartitions.Count >= 1)
            {
                return volume.AssociatedPartitions.First();
            }

            return volume.CreatePartitionInfo(DynamicSet.FindText("ExtensionedStr"), _isExtendToStart == true,
                _isExtendToEnd == true);
        }

        public Volume ConvertPartitionToVolume(PartitionInfo part)
        {
            // Unallocated parts and those with an empty id get the unallocated volume form.
            if (part.Partition_type == PartitionType.UNALLOCATED_PARTITION || part.Id == Guid.Empty)
            {
                return Volume.CreateVolumeForUnallocatedPart(part);
            }

            // OwerDisk is null while the Volume constructor runs and is restored right after it.
            // The new volume starts unselected and not intersected.
            DiskInfo tempDiskInfo = part.OwerDisk;
            part.OwerDisk = null;
            var volume = new Volume((BasicPartitionInfo) part);
            part.OwerDisk = tempDiskInfo;
            volume.IsSelected = false;
            volume.IsIntersected = false;

            return volume;
        }

        public static bool IsIntersectionWith(PartitionInfo origin, Volume target)
        {
            // Closed intervals: the partition runs to offset plus data size, and the volume to its
            // offset plus its partitions' data sizes. A partition at 0 to 100 and a volume
            // starting at 100 count as overlapping.
            return !(origin.Disk_offset + origin.ValidDataSize < (long)target.Disk_offset ||
                     origin.Disk_offset >
                     (long)target.Disk_offset +
                     target.AssociatedPartitions.Sum(p => p.ValidDataSize));
        }

        #region 页面数据

        private RepairLostViewType _viewType;

        private readonly RecoveryMessageBoxService _confirmMessageBoxService = new RecoveryMessageBoxService(true);

        private readonly RecoveryMessageBoxService _infoMessageBoxService = new RecoveryMessageBoxService(false);

        private readonly RecoveryMessageBoxService _customMessageBoxService = new RecoveryMessageBoxService(true);

        /// <summary>
        /// 丢失分区扫描
        /// </summary>
        private readonly DiskScan _diskScan = new DiskScan();

        private readonly DirectoryGetter directoryGetter = DirectoryGetter.Repair;

        private readonly XmlExporter getMe = new XmlExporter(DirectoryGetter.Repair);

        /// <summary>
        /// Rows are DataGridRow objects whose DataContext is a Volume, added by OnViewTypeChanged.
        /// The selection walk casts every item to DataGridRow.
        /// </summary>
        private DataGrid _dataGridScanResult;

        private DiskInfo _selectedDiskInfo;

        private PartitionInfo _selectedPartitionInfo;

        /// <summary>
        /// 扫描结果表格，由视图交给页面
        /// </summary>
        public DataGrid DataGridScanResult
        {
            get => _dataGridScanResult;
            set => _dataGridScanResult = value;
        }

        /// <summary>
        /// A plain field with no change notice. The empty-name property change raised on view
        /// changes refreshes bindings to it.
        /// </summary>
        public DiskInfo SelectedDiskInfo
        {
            get => _selectedDiskInfo;
            set => _selectedDiskInfo = value;
        }

        public PartitionInfo SelectedPartitionInfo
        {
            get => _selectedPartitionInfo;
            set => _selectedPartitionInfo = value;
        }

        public Volume SelectedVolumeResult { get; set; }

        public ErrorCode ErrorCode { get; set; }

        public LastOperationStatus LastOperationStatus { get; set; }

        /// <summary>
        /// 返回主页面时的操作类型（RepairLostOperateType）
        /// </summary>
        public int BackToMainOptTypePara { get; set; }

        /// <summary>
        /// 部分扫描找到的卷
        /// </summary>
        public List<Volume> PartialScannserResultInfo { get; set; }

        /// <summary>
        /// 部分扫描后预期的磁盘
        /// </summary>
        public List<DiskInfo> PartialScannserResultExceptInfo { get; set; }

        /// <summary>
        /// 每页的磁盘数
        /// </summary>
        public int PageSize { get; } = 10;

        #endregion

        #region 扫描与页面流转

        protected override void OnDiskSelected(object obj)
        {
            // Another disk drops what the scan of the last one found and queued, and asks again.
            if (obj != SelectedDiskInfo)
            {
                ScanVolumeResult.Clear();
                _dataGridScanResult?.Items.Clear();
                _deletePartitions.Clear();
                _createPartitions.Clear();
                _createOtherPartitions.Clear();
                IsRepairEnable = false;
            }
            // A non-DiskInfo argument leaves no disk selected.
            SelectedDiskInfo = obj as DiskInfo;
        }

        /// <summary>
        /// Each found volume is listed as it comes, recommended when its file system can be read.
        /// </summary>
        private void OnVolumeFound(Volume volume)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Each found volume gets exactly one partition, built by DiskScan from the volume.
                volume.AssociatedPartitions = new List<PartitionInfo> { DiskScan.ToPartition(volume) };
                volume.IsFresh = true;
                // A known file system makes the volume valid, recommended and selected from the
                // start.
                volume.IsValiadVolume = volume.Filesystem_type != FileSystemType.Unknown;
                volume.IsRecommend = volume.IsValiadVolume;
                volume.IsSelected = volume.IsRecommend;
                volume.IsEnabled = true;
                ScanVolumeResult.Add(volume);
            });
        }

        /// <summary>
        /// When the scan ends, the disk is laid out with what it found: the repair list is the found
        /// partitions with the disk's partitions they leave in place, the partitions they overlap are
        /// the ones the recovery may remove, and the disk with both is the first page of the expected
        /// disks.
        /// </summary>
        private void OnScanCompleted(int count)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // All partitions of the found volumes, in the order they arrived.
                List<PartitionInfo> found = ScanVolumeResult.SelectMany(v => v.AssociatedPartitions).ToList();
                // Disk partitions that overlap any found volume under the closed-interval test.
                List<PartitionInfo> overlapped = SelectedDiskInfo.Partitions.Where(p => ScanVolumeResult.Any(v => IsIntersectionWith(p, v))).ToList();
                // Only BasicPartitionInfo entries enter the repair list, so other partition kinds
                // are filtered out after the join.
                Repair_Impl.Instance.PartitionList_Lang = SelectedDiskInfo.Partitions.Except(overlapped).Concat(found).OfType<BasicPartitionInfo>().ToArray();
                // Each overlapped partition keeps its start, data size and type for the
                // extended-entry test in MergeUnlocatePart.
                Repair_Impl.Instance.RecoverPartitionList_lang = overlapped
                    .Select(p => new DeletePartitionInfo_lang { startingOffset = p.Disk_offset, validDataSize = p.ValidDataSize, partitionInfoType = p.PartitionInfoType }).ToArray();
                ExceptDiskInfo = DiskInfoManager.TransDiskInfos(new ObservableCollection<DiskInfo> { SelectedDiskInfo });
                // The found partitions are written into the expected copy of the disk as a single
                // batch.
                DiskInfoManager.UpdateParitionInfo(ExceptDiskInfo, found, false);
                ExceptInfoCollection = new ObservableCollection<DiskInfo> { ExceptDiskInfo };
                PartialScannserResultInfo = ScanVolumeResult.ToList();
                PartialScannserResultExceptInfo = ExceptInfoCollection.ToList();
                CurrPage = 1;
                // A ceiling division kept at least 1. One disk gives (1 + 9) / 10 = 1, and eleven
                // disks give 2.
                TotalPage = Math.Max(1, (ExceptInfoCollection.Count + PageSize - 1) / PageSize);
                CurrPageCollection = new ObservableCollection<DiskInfo>(ExceptInfoCollection.Take(PageSize));
                // A count of zero records a scan failure and the Fail view. The grid steps below
                // run only on success.
                ErrorCode = count > 0 ? ErrorCode.Success : ErrorCode.SCAN_DISK_FAIL;
                IsCanClickRecovery = count > 0;
                ViewType = count > 0 ? RepairLostViewType.Info : RepairLostViewType.Fail;
                if (count > 0 && _dataGridScanResult != null)
                {
                    // The found partitions start picked: their recovery is queued and its
                    // confirmation put together, to be asked when the user goes to recover.
                    ExcuteScanSelectChanged.Execute(null);
                    ExecuteCheckChange.Execute(null);
                }
            });
        }

        /// <summary>
        /// A view switch shows the found volumes as rows of the result table and refreshes the view.
        /// </summary>
        private void OnViewTypeChanged(object sender, ViewTypeChangedEventArgs e)
        {
            // The grid is refilled only for the Info view and only once the view has handed it
            // over.
            if (e.ViewType == RepairLostViewType.Info && _dataGridScanResult != null)
            {
                _dataGridScanResult.Items.Clear();
                foreach (Volume volume in ScanVolumeResult)
                {
                    _dataGridScanResult.Items.Add(new System.Windows.Controls.DataGridRow { DataContext = volume, Item = volume });
                }
            }
            // An empty property name tells bindings that every property changed. Many properties
            // here raise nothing themselves and rely on this.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// The warnings of a check change were put together: after the pause the repair is enabled,
        /// and going to recover asks the user with them.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            ((Timer)sender).Stop();
            ((Timer)sender).Dispose();
            // The assignment happens off the UI thread, since Elapsed runs on a thread-pool
            // thread.
            IsRepairEnable = true;
        }

        /// <summary>
        /// Shows another page: the main page, the confirmation of the recovery, or this one. A
        /// recovery to other disks goes to the main page with the checked disks recorded: no
        /// request in this program copies partitions to another disk, so none is sent.
        /// </summary>
        private void NotifyGoToOtherPage(PageInfo pageInfo)
        {
            switch (pageInfo.TargetPage)
            {
                case PageType.ConfirmRecoveryPage:
                    MainWindowVM.Instance.CurrentPage = IoC.Get<ConfirmRecoveryVM>();
                    break;
                case PageType.FindOrRecoveryPartitionPage:
                    MainWindowVM.Instance.Navigate("FindOrRecoveryPartition");
                    break;
                // The main page and any other target go home, with the current selection stored
                // for the main page.
                default:
                    BackToMainInfo.SelectedDiskInfo = SelectedDiskInfo;
                    MainWindowVM.Instance.GoHome();
                    break;
            }
        }

        /// <summary>
        /// Goes back to the main page, which opens this page on the given view next time.
        /// </summary>
        private void BackToMain(RepairLostViewType viewType)
        {
            ViewType = viewType;
            BackToMainOptTypePara = (int)RepairLostOperateType.REPAIR;
            NotifyGoToOtherPage(new PageInfo(PageType.MainPage, PageType.FindOrRecoveryPartitionPage, this));
        }

        /// <summary>
        /// False, with the tip shown, when a partition of the disk is locked by BitLocker.
        /// </summary>
        private bool CheckBitLockerStatus(FindOrRecoveryPartitionVM vm, DiskInfo disk)
        {
            // A null disk, or one with no BitLocker partition, passes. Checking goes through the
            // vm argument's info box.
            if (disk?.Partitions.Any(p => p.IsBitLocker) != true)
            {
                return true;
            }
            vm._infoMessageBoxService.SetContent(DynamicSet.FindText("RecoveryBitlockerTip"));
            vm._infoMessageBoxService.ShowDialog();
            return false;
        }

        /// <summary>
        /// The free edition may not recover this much: the buy dialog is offered.
        /// </summary>
        private void InvokeDemoRestrictionDialog()
        {
            DialogHelper.ShowBuyDialog("PartitionRecovery");
        }

        /// <summary>
        /// Drops the volumes without a partition of a basic or dynamic disk, such as free space.
        /// </summary>
        private void RemoveNotBasicPart(ObservableCollection<Volume> volumes)
        {
            // The matches are copied to a list first, so removing from the collection does not
            // change the sequence being walked.
            foreach (Volume volume in volumes.Where(v => !v.AssociatedPartitions.Any(p => p is BasicPartitionInfo || p is DynamicPartitionInfo)).ToList())
            {
                volumes.Remove(volume);
            }
        }

        /// <summary>
        /// The partitions of the disk that the recovered volumes overlap are removed with the
        /// recovery; false, with the tip shown, when one of them starts the system.
        /// </summary>
        private bool CreateInterSectPartitonInfo()
        {
            // Takes partitions marked IsToDelete by ExecuteGoTo, plus those overlapping any
            // selected volume.
            List<PartitionInfo> intersected = SelectedDiskInfo.Partitions.Where(p => p.IsToDelete || ScanVolumeResult.Any(v => v.IsSelected && IsIntersectionWith(p, v))).ToList();
            if (intersected.Any(p => p.Is_system_partition))
            {
                _infoMessageBoxService.SetContent($"{(uint)ErrorCode.ERROR_SYSTEM_PARTITION_WH_P0ECT_INTERSECT}!    {DynamicSet.FindText("rec_tip_sys_partition")}{DynamicSet.FindText("Intersect")}");
                _infoMessageBoxService.ShowDialog();
                return false;
            }
            // Without a system partition among them, all are queued for deletion and the caller
            // goes on.
            _deletePartitions.AddRange(DeletePartition.TransDeletePartitions(intersected));
            return true;
        }

        /// <summary>
        /// Adds the partition the volume makes up, once.
        /// </summary>
        private void AddCreatePartitionToList(List<CreatePartition> createPartitions, Volume volume)
        {
            PartitionInfo partition = volume?.AssociatedPartitions.FirstOrDefault();
            // A null volume, as DeleteVolumeFromList returns when it keeps nothing, or an offset
            // already queued, adds nothing.
            if (partition == null || createPartitions.Any(c => c.Start_offset == partition.Disk_offset))
            {
                return;
            }
            // The length sums the actual sizes, so parts of 100 and 200 give 300. The entry is a
            // main partition unless it is non-primary with ExtendType 2, and the path falls back
            // to the offset text.
            createPartitions.Add(new CreatePartition
            {
                Start_offset = partition.Disk_offset,
                Offset_length = volume.AssociatedPartitions.Sum(p => p.Actual_size),
                Is_mainpartition = partition.IfPrimary || !(partition.ExtendType == 2),
                Health = volume.IsValiadVolume,
                Fs_type = volume.Filesystem_type,
                FriendlyPath = string.IsNullOrEmpty(volume.Name) ? partition.Disk_offset.ToString() : volume.Name
            });
        }

        /// <summary>
        /// Takes the volume out of the recovery: its partition is no longer created and the partitions
        /// it would replace are no longer removed. Those stay, so the volume they make up is handed
        /// back to be written into the new table; null when there are none.
        /// </summary>
        private Volume DeleteVolumeFromList(Volume volume)
        {
            // Creates are removed by the starting offsets of the volume's own partitions.
            List<long> offsets = volume.AssociatedPartitions.Select(p => p.Disk_offset).ToList();
            _createPartitions.RemoveAll(c => offsets.Contains(c.Start_offset));
            List<PartitionInfo> kept = volume.ConvertPartitions ?? new List<PartitionInfo>();
            // Deletes starting where a kept conversion partition starts are taken back out.
            _deletePartitions.RemoveAll(d => kept.Any(p => p.Disk_offset == d.Start_offset));
            // The kept volume is named and typed after its first partition and marked valid.
            return kept.Count == 0 ? null : new Volume { Name = kept[0].Name, Filesystem_type = kept[0].System_type, IsValiadVolume = true, AssociatedPartitions = kept };
        }

        /// <summary>
        /// After the repair, a disk that can no longer start the system gets its boot repaired by the
        /// base library.
        /// </summary>
        private void RepairBootableSystem()
        {
            // Skipped without a selected disk or when boot health is 0.
            if (SelectedDiskInfo == null || BootRepairImpl.Instance.CheckBootHealth() == 0)
            {
                return;
            }
            // The boot repair request names the selected disk and uses the system drive as both
            // source and target.
            BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo> sendInfo = new BaseLibCommunicationSendInfo<RepairBootPipeMsgSendInfo>
            {
                Request_cmd = (int)Models.RepairOemPointModels.PartitionRepairRequestCmdType.RepairBoot,
                Module_id = ModuleIdType.RepairUEFIServiceModuleId,
                Has_data = true,
                Data = new RepairBootPipeMsgSendInfo { Disk_number = SelectedDiskInfo.Index, TargetDrive = CommDefine.SysDriver, SourceDrive = CommDefine.SysDriver }
            };
            // The reply's error code is only logged. Nothing here depends on it.
            NamePipeBaseLibrary.Instance.SendMsg(sendInfo.Json, out BaseLibCommunicationReceiveInfo result);
            _logger.Info($"RepairBoot {result?.Error_code}");
        }

        #endregion

        #region 分区还原功能涉及方法

        /// <summary>
        /// 物理修复调用后执行当前计时
        /// </summary>
        public void StartTimer()
        {
            // Scans the selected disk within the limits taken from it and shows the Info view.
            // Results come back through OnVolumeFound and OnScanCompleted.
            _diskScan.ScanDisk(SelectedDiskInfo.Index, ScanLimitArea.FromDiskInfo(SelectedDiskInfo));
            ViewType = RepairLostViewType.Info;
        }

        /// <summary>
        /// 获得还原信息
        /// </summary>
        public void GetRepairInfo()
        {
            // The GUID texts of the disk's BCD entries, used to spot unselected volumes that hold
            // a boot partition.
            var bcdGuids = Partition.GetBcdInfo(SelectedDiskInfo.Index).Select(pa => pa.Key.ToString()).ToList();

            // Only unselected volumes are handled. Each one that qualifies loses its system and
            // BCD deletes and other-creates and is taken out of the recovery.
            if (ScanVolumeResult != null && ScanVolumeResult.Any(i => i.IsSelected == false))
            {
                var unAssociatedVolumes = ScanVolumeResult.Where(p => p.IsSelected == false).ToList();
                foreach (var v in unAssociatedVolumes)
                {
                    // A volume holding a BCD partition always qualifies.
                    if (v.AssociatedPartitions.Any(i => bcdGuids.Any(b=>b==i.Id.ToString())))
                    {
                        _deletePartitions.RemoveAll(
                            i => i.IfSystemPartition || bcdGuids.Any(b => b == i.Guid.ToString()));
                        _createOtherPartitions.RemoveAll(
                            i => i.IfSystemPartition || bcdGuids.Any(b => b == i.Guids.FirstOrDefault()));
                        AddCreatePartitionToList(_createPartitions, DeleteVolumeFromList(v));
                    }
                    else
                    {
                        // Without a selected volume whose first partition is unallocated, every
                        // unselected volume qualifies.
                        var interSectVol = ScanVolumeResult.Where(p =>
                            p.IsSelected == true && p.AssociatedPartitions.FirstOrDefault() is UnallocatedPartitionInfoBase).FirstOrDefault();
                        if (interSectVol == null)
                        {
                            _deletePartitions.RemoveAll(
                                i => i.IfSystemPartition || bcdGuids.Any(b => b == i.Guid.ToString()));
                            _createOtherPartitions.RemoveAll(
                                i => i.IfSystemPartition || bcdGuids.Any(b => b == i.Guids.FirstOrDefault()));
                            AddCreatePartitionToList(_createPartitions, DeleteVolumeFromList(v));

                            continue;
                        }

                        var targetPartition = interSectVol.AssociatedPartitions.FirstOrDefault();
                        // Open intervals: touching ranges do not count. A target at 300 and a
                        // partition ending at 300 do not overlap, unlike in IsIntersectionWith.
                        bool interSect = v.AssociatedPartitions.Any(a => targetPartition.Disk_offset <
                        a.ValidDataSize + a.Disk_offset
                        && targetPartition.Disk_offset +
                        targetPartition.ValidDataSize >
                        a.Disk_offset);
                        if (interSect)
                        {
                            _deletePartitions.RemoveAll(
                                i => i.IfSystemPartition || bcdGuids.Any(b => b == i.Guid.ToString()));
                            _createOtherPartitions.RemoveAll(
                                i => i.IfSystemPartition || bcdGuids.Any(b => b == i.Guids.FirstOrDefault()));
                            AddCreatePartitionToList(_createPartitions, DeleteVolumeFromList(v));
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
