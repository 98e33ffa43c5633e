using TS.MvvmLight.Command;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// 分区修复菜单VM
    /// PartitionRepairMenuVM.cs
    /// </summary>
    public class PartitionRepairMenuVM : PageVMBase
    {
        #region =============属性====================
        public RepairPartitionMenuType ViewType { get; set; }

        public WindowsVersionType WindowsVersion { get; set; }

        public bool CurrentIsPEEnv { get; set; } = PublicConfig.IsPE;

        #endregion

        #region ==============属性 - Command========
        /// <summary>
        /// A new DelegateCommand is built on every read of this property. Raising
        /// DropToRecoveryLink hands navigation to the parent first, and the repair toast flag is
        /// cleared afterwards.
        /// </summary>
        public DelegateCommand DropToRecoveryLinkCommand => new DelegateCommand(() =>
        {
            BubbleEvent("DropToRecoveryLink");
            LoadRepairPartitionToast = false;
        });


        #endregion


        public PartitionRepairMenuVM()
        {
            _Log.Info("PartitionRepairMenuVM");
        }


        #region 函数区
        /// <summary>
        /// TaskArgs picks the view type. Branches are tried in a fixed order: the three view types,
        /// then a target partition path in TaskArgs3, then a disk ID in TaskArgs4. If none applies,
        /// the page sends the user back to the recovery screen.
        /// </summary>
        protected override void OnPageLoaded()
        {
            ContentScrollViewer.ScrollToTop();
            if (StringHelper.IsNotNullOrEmpty(TaskArgs))
            {
                // Enum.Parse throws if TaskArgs does not exactly name a RepairPartitionMenuType
                // member.
                ViewType = (RepairPartitionMenuType)Enum.Parse(typeof(RepairPartitionMenuType), TaskArgs);
            }
            // The list is emptied before any branch runs, so each load starts from the entries
            // that branch adds.
            RepairPartitionList.Clear();
            if (ViewType == RepairPartitionMenuType.ShowAllPartition)
            {
                ShowAllPartitionList();
            }
            else if (ViewType == RepairPartitionMenuType.ShowRepairPartition)
            {
                ShowRepairPartitionList();
            }
            else if (ViewType == RepairPartitionMenuType.ShowUnableBackToDesktopPartitionList)//展示多个不可回退到桌面的分区列表
            {
                _Log.Info(LogHelper.LogEventTypeStr(LogEventType.PerformanceMonitor), "一键排查不可带回桌面分区", "修复菜单:展示多个不可回退到桌面的分区列表");
                List<PartitionInfo> showPartitionInfos = new List<PartitionInfo>();
                // Each TaskArgs2 entry is either a bare DevicePath2 or "DevicePath2:flag". The
                // flag part is converted to an int and stored in IsCloudDisk.
                for (int i = 0; i < TaskArgs2.Length; i++)
                {
                    if (StringHelper.IsNotNullOrEmpty(TaskArgs2[i]))
                    {
                        if (TaskArgs2[i].Contains(":"))
                        {
                            var splitStr = TaskArgs2[i].Split(':');
                            // Find returns null when no partition has this DevicePath2, and the
                            // next line then dereferences it.
                            var showPartitionInfo = DiskBase.PartitionList.Find(t => t.DevicePath2 == splitStr[0]);
                            showPartitionInfo.IsCloudDisk = Convert.ToInt32(splitStr[1]);
                            showPartitionInfos.Add(showPartitionInfo);
                            continue;
                        }
                        // Entries without a colon are added as found, which can be null when
                        // nothing matches.
                        var showPartitionInfo2 = DiskBase.PartitionList.Find(t => t.DevicePath2 == TaskArgs2[i]);
                        showPartitionInfos.Add(showPartitionInfo2);
                    }
                }
                _Log.Info("入口2", $"showPartitionInfos数量：{showPartitionInfos.Count}");

                ShowUnableBackToDesktopPartitionList(showPartitionInfos);
            }
            else if (StringHelper.IsNotNullOrEmpty(TaskArgs3))
            {
                _Log.Info($"入口3：{TaskArgs3}");
                _Log.Info(TracerHelper.TraceMemoryStr());
                _Log.Info(TracerHelper.TraceMemoryStr());
                _Log.Info(TracerHelper.TraceMemoryStr());
                _Log.Info(TracerHelper.TraceMemoryStr());
                _Log.Info(TracerHelper.TraceMemoryStr());
                _Log.Info(TracerHelper.TraceMemoryStr());
                _Log.Info(TracerHelper.TraceMemoryStr());
                // The current system disk is refreshed first, so that IsSystemDisk is set before
                // the lookup below.
                DiskBase.GetCurrentSystemDisk();
                var disk = DiskInfo.DiskList.FirstOrDefault(d => d.IsSystemDisk);
                _Log.Info($"磁盘、目标分区数量{disk.PartitionCount}  : {TaskArgs3}");
                // The first lookup needs an exact DevicePath2 match with TaskArgs3.
                var partition = disk.PartitionList.FirstOrDefault(p => p.DevicePath2 == TaskArgs3);
                _Log.Info($"获取到对应的目标分区为{partition?.DevicePath2}，分区类型为{partition?.PartitionTypeValue}");
                if (partition != null)
                {
                    // Basic partitions go straight to repair confirmation. EFI/MSR, System and
                    // IceFish2 partitions open the main repair menu. Any other type shows a
                    // message and returns to the recovery screen.
                    if (partition.PartitionType == PartitionType.Basic)
                    {
                        partition.BubbleEvent("ConfirmPartitionRepair");
                    }
                    else if (partition.PartitionType == PartitionType.EfiOrMsr || partition.PartitionType == PartitionType.System || partition.PartitionType == PartitionType.IceFish2)
                    {
                        partition.BubbleEvent("ShowPartitionRepairMenuMain");
                    }
                    else
                    {
                        Debug.MessageDialogBox("获取分区类型失败", "此时您点击的菜单并非分区修复菜单，将自动为您跳转回桌面");
                        BubbleEvent("DropToRecoveryLink");
                    }
                }
                else
                {
                    _Log.Info($"{TaskArgs3} 获取失败，改用从当前系统中获取目标分区(Field字段指定)");
                    // The fallback matches any partition whose DevicePath2 ends with TaskArgs3,
                    // and takes the first match. Unlike the exact match, it routes only Basic and
                    // EfiOrMsr partitions.
                    var partition2 = disk.PartitionList.FirstOrDefault(p => p.DevicePath2.EndsWith(TaskArgs3));
                    _Log.Info($"获取到对应的目标分区为{partition2.DevicePath2}，分区类型为{partition2.PartitionTypeValue}");
                    if (partition2.PartitionType == PartitionType.Basic)
                    {
                        partition2.BubbleEvent("ConfirmPartitionRepair");
                    }
                    else if (partition2.PartitionType == PartitionType.EfiOrMsr)
                    {
                        partition2.BubbleEvent("ShowPartitionRepairMenuMain");
                    }
                    else
                    {
                        Debug.MessageDialogBox("获取分区类型失败", "此时您点击的菜单并非分区修复菜单，将自动为您跳转回桌面");
                        BubbleEvent("DropToRecoveryLink");
                    }
                }
            }
            else if (StringHelper.IsNotNullOrEmpty(TaskArgs4))
            {
                // If no entry matches DiskID, index 0 is used, so the first list entry decides the
                // action.
                int partition = 0;
                int DiskID = TaskArgs4.ToInt();
                // The scan runs from the end, so when several entries share the disk number, the
                // last one is chosen.
                for (int i = RepairPartitionList.Count; i > 0; i--)
                {
                    if (DiskID == (int)RepairPartitionList[i - 1].Partition.DiskNo)
                    {
                        partition = i - 1;
                        break;
                    }
                }
                if (RepairPartitionList.HasItem())
                {
                    // A null Partition marks an entry for a disk with no partitions. Such entries
                    // are handled by the backup-based restore below.
                    if (RepairPartitionList[partition].Partition != null)
                    {
                        if (RepairPartitionList[partition].Partition.PartitionType == PartitionType.Basic)
                        {
                            RepairPartitionList[partition].Partition.BubbleEvent("ConfirmPartitionRepair");
                        }
                        else if (RepairPartitionList[partition].Partition.PartitionType == PartitionType.EfiOrMsr)
                        {
                            RepairPartitionList[partition].Partition.BubbleEvent("ShowPartitionRepairMenuMain");
                        }
                        else
                        {
                            Debug.MessageDialogBox("获取分区类型失败", "此时您点击的菜单并非分区修复菜单，将自动为您跳转回桌面");
                            BubbleEvent("DropToRecoveryLink");
                        }
                    }
                    else
                    {
                        //无分区状态，至少有一个有数据的分区？
                        //由于从ShowRepairPartitionList方法里获取的分区列表来进行展示的一键修复处理，所以会把无分区的磁盘也返回来，这里需要处理下
                        int xRepairPartOnNoDiskCount = 0;
                        // Every entry with no partition whose TargetDiskID equals DiskID is
                        // visited. Only the first one starts a restore, and later ones are only
                        // logged.
                        for (int ix = 0; ix < RepairPartitionList.Count; ix++)
                        {
                            var repairInfo = RepairPartitionList[ix];
                            var partitionInfo = repairInfo.Partition;

                            if (partitionInfo == null && DiskID == repairInfo.TargetDiskID)
                            {

                                if (xRepairPartOnNoDiskCount == 0)
                                {
                                    //1种情况：无分区状态
                                    //直接单分区还原，还有什么好说
                                    var cmdToRunB = ConnectDataRescoveryToolCommand;
                                    cmdToRunB += CommandBuilder.DeployParmars(DeployCmdParmars.做系统);
                                    cmdToRunB += CommandBuilder.SPMFilte(SPMFilteEnum.无分区状态系统还原);

                                    // The disk protocol, partition style and sector size come from
                                    // the entry at index partition. When that entry has no
                                    // partition or disk, they fall back to 0 or the default
                                    // PartitionStyle.
                                    cmdToRunB += CommandBuilder.DiskProtocolType((DiskProtocalType)(RepairPartitionList[partition].Partition?.Disk?.DiskProtocalValue ?? 0));
                                    cmdToRunB += CommandBuilder.DiskPartitionStyle((int)(RepairPartitionList[partition].Partition?.Disk?.Style ?? default(PartitionStyle)));
                                    cmdToRunB += CommandBuilder.DiskLogicSectorSize(RepairPartitionList[partition].Partition?.Disk?.LogicSectorSize ?? 0);


                                    // The image path, partition description, GUID and disk ID all
                                    // come from the matched entry's backup record, which must be
                                    // set for entries with no partition.
                                    cmdToRunB += CommandBuilder.BackupImgFile(RepairPartitionList[ix].BackUpImageInfo.ImageFileFullPath);
                                    cmdToRunB += CommandBuilder.SaveDataDiskLetter(RepairPartitionList[ix].BackUpImageInfo.PartitionDesc);
                                    cmdToRunB += CommandBuilder.PartitionGUID(RepairPartitionList[ix].BackUpImageInfo.PartitionGUID);
                                    cmdToRunB += CommandBuilder.TargetDiskID(RepairPartitionList[ix].BackUpImageInfo.DiskID);//目标盘
                                    cmdToRunB += CommandBuilder.TargetDiskSize(RepairPartitionList[ix].TargetDiskSize);
                                    // The logical USB size is passed as 0, and virtualization mode
                                    // is passed as false, for this restore.
                                    cmdToRunB += CommandBuilder.LogicalUsbSize(0);//逻辑大小
                                    cmdToRunB += CommandBuilder.SystemVersion(PublicConfig.OSVersionFullWithBitness);
                                    cmdToRunB += CommandBuilder.VMDOrVolumeSet(false);//是否是虚拟化模式；
                                    // Run starts the built command line. Later matching entries
                                    // for the same disk go to the else branch.
                                    cmdToRunB.Run();
                                }
                                else
                                {
                                    //xRepairPartOnNoDiskCount >= 1 就是多个无分区状态的磁盘
                                    DeBugHelper.WriteInfo("可能存在的1种情况：无分区状态多磁盘还原");
                                    DeBugHelper.WriteInfo("可能存在的1种情况：无分区状态多磁盘还原");
                                    DeBugHelper.WriteInfo("可能存在的1种情况：无分区状态多磁盘还原");
                                    DeBugHelper.WriteInfo("可能存在的1种情况：无分区状态多磁盘还原");
                                }
                                xRepairPartOnNoDiskCount++;
                            }

                        }


                    }
                }
                else
                {
                    Debug.MessageDialogBox("打开一键修复菜单失败！原因：数据检测异常！", "数据异常");

                }
            }
            else
            {
                BubbleEvent("DropToRecoveryLink");
            }
        }

        /// <summary>
        /// Lists every partition of every disk. A disk with no partitions gets one placeholder
        /// entry with a null Partition, described by disk ID, path and total size.
        /// </summary>
        private void ShowAllPartitionList()
        {
            RepairPartitionList.Clear();
            if (DiskInfo.DiskList.HasItem())
            {
                DiskInfo.DiskList.ForEach(disk =>
                {
                    if (disk.PartitionList.HasItem())
                    {
                        disk.PartitionList.ForEach(partition =>
                        {
                            RepairPartitionList.Add(new RepairPartitionInfo
                            {
                                Partition = partition,
                                PartitionDesc = partition.DriveLetter,
                                StatusDesc = "请选择要进入的分区",
                                IconPath = $"/Images/{(partition.PartitionType == PartitionType.System ? "WinDisk" : "DiskOther")}.png",
                                WindowsVersion = PublicConfig.OSVersion.CheckOSType()
                            });
                        });
                    }
                    else
                    {
                        RepairPartitionList.Add(new RepairPartitionInfo
                        {
                            Partition = null,
                            PartitionDesc = $"对应磁盘{disk.ID} : {disk.Path} : {disk.TotalSize.ToFileSize()}",
                            StatusDesc = "请选择要进入的分区",
                            IconPath = $"/Images/Disk.png",
                            WindowsVersion = PublicConfig.OSVersion.CheckOSType()
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Shows the partitions passed in, in the same order. A null or empty list leaves the
        /// repair list empty.
        /// </summary>
        private void ShowUnableBackToDesktopPartitionList(List<PartitionInfo> partitionInfos)
        {
            _Log.Info($"显示修复提示窗体");
            RepairPartitionList.Clear();
            if (partitionInfos.HasItem())
            {
                foreach (var partition in partitionInfos)
                {
                    RepairPartitionList.Add(new RepairPartitionInfo
                    {
                        Partition = partition,
                        PartitionDesc = partition.DriveLetter,
                        StatusDesc = "请选择要进入的分区",
                        IconPath = $"/Images/{(partition.PartitionType == PartitionType.System ? "WinDisk" : "DiskOther")}.png",
                        WindowsVersion = PublicConfig.OSVersion.CheckOSType()
                    });
                }
            }
        }

        /// <summary>
        /// Lists only entries that need repair. For disks without partitions, entries come from the
        /// restore configuration backups that recorded that disk ID.
        /// </summary>
        private void ShowRepairPartitionList()
        {
            RepairPartitionList.Clear();
            #region 无分区的情况         
            if (DiskInfo.DiskList.HasItem())
            {
                _Log.Info("枚举磁盘分区");
                DiskInfo.DiskList.ForEach(disk =>
                {
                    if (disk.PartitionList.HasItem())
                    {
                        disk.PartitionList.ForEach(partition =>
                        {
                            // System and EFI are treated as one unit. When the System partition is
                            // UnpairedSP, the disk's partition with drive letter "EFI" is listed
                            // in its place, but only if that partition is itself not OK.
                            if (partition.PartitionType == PartitionType.System)
                            {
                                _Log.Info("System和EFI分区作为一个整体，把状态设置到EFI分区里去");
                                if (partition.RepairPartitionSymbol == RepairPartitionSymbol.UnpairedSP)
                                {
                                    var partitionTmp = partition.Disk.PartitionList.Find(f => f.DriveLetter == "EFI");
                                    if (partitionTmp != null && partitionTmp.RepairPartitionSymbol != RepairPartitionSymbol.OK)
                                    {
                                        _Log.Info($"找到{partitionTmp.DevicePath2}");
                                        RepairPartitionList.Add(new RepairPartitionInfo
                                        {
                                            Partition = partitionTmp,
                                            PartitionDesc = partitionTmp.DriveLetter,
                                            StatusDesc = partitionTmp.RepairPartitionValue,
                                            IconPath = $"/Images/WinDisk.png",
                                        });
                                    }
                                }
                            }
                            else if (partition.PartitionType == PartitionType.EfiOrMsr)
                            {

                                _Log.Info("System和EFI分区作为一个整体，忽略EFI分区处理");
                                // Inside the ForEach lambda, return only skips this EFI/MSR
                                // partition. It is represented through its System partition
                                // instead.
                                return;
                            }
                            else if (partition.RepairPartitionSymbol != RepairPartitionSymbol.OK)
                            {
                                // A non-system partition flagged UnpairedSP also surfaces the
                                // disk's EFI partition rather than itself.
                                if (partition.RepairPartitionSymbol == RepairPartitionSymbol.UnpairedSP)
                                {
                                    var partitionTmp = partition.Disk.PartitionList.Find(f => f.DriveLetter == "EFI");
                                    if (partitionTmp != null && partitionTmp.RepairPartitionSymbol != RepairPartitionSymbol.OK)
                                    {
                                        _Log.Info($"找到{partitionTmp.DevicePath2}");
                                        RepairPartitionList.Add(new RepairPartitionInfo
                                        {
                                            Partition = partitionTmp,
                                            PartitionDesc = partitionTmp.DriveLetter,
                                            StatusDesc = partitionTmp.RepairPartitionValue,
                                            IconPath = $"/Images/DiskOther.png",
                                            WindowsVersion = PublicConfig.OSVersion.CheckOSType()
                                        });
                                    }
                                }
                                else
                                {
                                    RepairPartitionList.Add(new RepairPartitionInfo
                                    {
                                        Partition = partition,
                                        PartitionDesc = partition.DriveLetter,
                                        StatusDesc = partition.RepairPartitionValue,
                                        IconPath = $"/Images/DiskOther.png",
                                        WindowsVersion = PublicConfig.OSVersion.CheckOSType()
                                    });
                                }

                            }
                        });
                    }
                    else
                    {
                        //无分区状态
                        string repairPartitionValue = "无分区状态系统修复处理";
                        var destPartitionDesc = "";
                        // Backup records are matched to this disk by DiskID. With no records, the
                        // disk is shown as uninitialized.
                        var partitionHasDataList = BackupAndReStoreListModel.ReStoreConfigDetail.Where(t => t.DiskID == disk.ID).ToList();
                        if (partitionHasDataList.HasItem())
                        {
                            // Records whose description contains "EFI" do not count toward the
                            // partition total. However, all records, including EFI ones, are still
                            // added to the list below.
                            var usefulPartitions = partitionHasDataList.Where(t => !t.PartitionDesc.Contains("EFI")).ToList();
                            if (usefulPartitions.HasItem())
                            {
                                // The target disk is taken from the first useful record only. If
                                // it is not found, the entries use TargetDiskID 0 and this disk's
                                // own size.
                                DiskInfo targetDisk = DiskInfo.DiskList.Find(t => t.ID == usefulPartitions[0].TargetDiskID);
                                if (targetDisk != null)
                                {
                                    repairPartitionValue = "无分区状态系统还原 , 目标磁盘已选好";
                                }
                                else
                                {
                                    repairPartitionValue = "无分区状态系统还原 , 目标磁盘未选择";
                                }
                                // With one useful record, the message says the system partition is
                                // restored in its original space. With more, the message shows the
                                // count and points the user to the size setting.
                                if (usefulPartitions.Count == 1)
                                {
                                    destPartitionDesc = "无分区状态系统还原<br/>只包含1个系统分区<br/>不进行系统迁移<br/>原空间在目标磁盘还原";
                                }
                                else if (usefulPartitions.Count > 1)
                                {
                                    destPartitionDesc = $"无分区状态系统还原{usefulPartitions.Count}个分区<br/>不进行系统迁移<br/>点击分区大小设置分区大小";
                                }

                                partitionHasDataList.ForEach(i =>
                                {
                                    RepairPartitionList.Add(new RepairPartitionInfo
                                    {
                                        BackUpImageInfo = i,
                                        Partition = null,
                                        TargetDiskID = targetDisk == null ? 0 : targetDisk.ID,
                                        TargetDiskSize = targetDisk == null ? disk.TotalSize : targetDisk.TotalSize,
                                        PartitionDesc = i.PartitionDesc.Length > 1 ? $"未识别磁盘在{i.PartitionDesc}进行故障还原" : $"未知磁盘在{i.PartitionDesc}:进行故障还原",
                                        StatusDesc = repairPartitionValue,
                                        PartitionDescStar = destPartitionDesc,
                                        IconPath = "/Images/DiskOther.png",
                                        WindowsVersion = PublicConfig.OSVersion.CheckOSType(),
                                    });
                                });
                            }

                            else
                            {
                                // Every record on this disk is EFI-only, so the entries are shown
                                // only as a disk with no partitions and carry no target disk.
                                partitionHasDataList.ForEach(i =>
                                {
                                    RepairPartitionList.Add(new RepairPartitionInfo
                                    {
                                        BackUpImageInfo = i,
                                        Partition = null,
                                        PartitionDesc = "无分区带数据状态",
                                        StatusDesc = "该磁盘为无分区状态",
                                        IconPath = "/Images/Disk.png",
                                        WindowsVersion = PublicConfig.OSVersion.CheckOSType()
                                    });
                                });
                            }
                        }
                        else
                        {
                            RepairPartitionList.Add(new RepairPartitionInfo
                            {
                                Partition = null,
                                PartitionDesc = $"对应磁盘{disk.ID} : {disk.Path} : {disk.TotalSize.ToFileSize()}",
                                StatusDesc = "该磁盘为未初始化状态",
                                IconPath = "/Images/Disk.png",
                                WindowsVersion = PublicConfig.OSVersion.CheckOSType()
                            });
                        }
                    }
                });
            }
            #endregion
        }
        /// <summary>
        /// Adds the entry to the repair list and returns true when the disk counts as having no
        /// partitions, or when its boot files do not match the partition style. The backup record
        /// is added to the restore configuration whether or not the entry was listed.
        /// </summary>
        private bool IsPartUnpSpace(RepairPartitionInfo repairInfo)
        {
            DeBugHelper.WriteInfo("判断有Free space的磁盘是否为无分区状态");
            var backUpImgfileName = repairInfo.BackUpImageInfo.ImageFileName;
            // An image name containing s_msr.wj or s_reserved.wj means the backup had a reserved
            // partition. That switches the check from free space to boot-mode mismatch.
            var hasMsr = backUpImgfileName.Contains("s_msr.wj")
                  || backUpImgfileName.Contains("s_reserved.wj");//s_reserved（106版本增加的）；

            bool addResult = false;
            if (hasMsr == false)
            {
                // Partition.Disk must be set here. A disk with zero partitions is always listed as
                // empty.
                int partCount = repairInfo.Partition.Disk.PartitionCount;
                if (partCount == 0)
                {
                    addResult = true;
                    repairInfo.StatusDesc = "空磁盘 - 需要进行故障还原";
                    RepairPartitionList.Add(repairInfo);
                }
                else
                {
                    // Free space is the total size minus the sum of the partition sizes. For
                    // example, 500 GiB total with partitions summing to 499 GiB leaves 1 GiB, so
                    // the disk is listed. The sum is taken as long and then cast to ulong for the
                    // subtraction.
                    var unpsize = repairInfo.Partition.Disk.TotalSize - ((ulong)repairInfo.Partition.Disk.PartitionList.Sum(z => (long)z.PartitionSize));

                    DeBugHelper.WriteInfo(repairInfo.BackUpImageInfo.Text_PartitionTableType + " - FreeSpace:" + unpsize.ToFileSize());
                    if (unpsize > 0)
                    {
                        addResult = true;
                        repairInfo.StatusDesc = $"磁盘无分区状态";
                        RepairPartitionList.Add(repairInfo);
                    }
                }
            }
            else
            {
                //msr ， s_uefi
                //启用了UEFI启动但实际上物理硬盘有part.000分区
                DeBugHelper.WriteInfo("Uefi启动但存在part.000 磁盘不是真正意义上的unp磁盘");
                var partitionStyle = repairInfo.Partition.Disk.Style;
                var hasEfi = repairInfo.BackUpImageInfo.ImageFileName.Contains("s_uefi.wj");
                var hasBIOS = repairInfo.BackUpImageInfo.ImageFileName.Contains("s_bios.wj");

                // Listed as a boot error when a GPT disk has only a BIOS boot image. It is also
                // listed when an MBR, unknown, uninitialized or RAW disk has only a UEFI boot
                // image. Matching pairs, or images with both or neither, are not listed.
                if (
                    (partitionStyle == PartitionStyle.GPT && (hasEfi == false && hasBIOS == true))
                    || ((partitionStyle == PartitionStyle.MBR || partitionStyle == PartitionStyle.Unknown || partitionStyle == PartitionStyle.Uninitialized || partitionStyle == PartitionStyle.RAW) && (hasEfi == true && hasBIOS == false))
                    )
                {
                    addResult = true;
                    repairInfo.StatusDesc = $"UEFI引导错误";
                    RepairPartitionList.Add(repairInfo);

                }
            }
            if (repairInfo.BackUpImageInfo != null)
            {
                // The restore target defaults to the disk the backup was taken from.
                repairInfo.BackUpImageInfo.RestoreTargetDiskNumberSet = repairInfo.BackUpImageInfo.DiskID;//目标磁盘默认和备份磁盘一致
                // The null-conditional operator skips the add when ReStoreConfigDetail is null.
                BackupAndReStoreListModel.ReStoreConfigDetail?.Add(repairInfo.BackUpImageInfo);
            }

            return addResult;
        }
        #endregion
    }
}
