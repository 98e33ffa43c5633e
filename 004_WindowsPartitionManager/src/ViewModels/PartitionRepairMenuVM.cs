/*
 * Builds and drives a disk repair menu. OnPageLoaded reads the view name in TaskArgs, clears
 * RepairPartitionList and refills it from App.DiskInfoCollection with one of three lists: all
 * partitions, the partitions that need repair, or the partitions named in TaskArgs2. When the view
 * name is none of these, a device path in TaskArgs3 or a disk number in TaskArgs4 takes a direct
 * path instead: it sends one partition straight to a repair screen through its BubbleEvent, or
 * starts the data-rescue tool to restore a disk without partitions; with neither set, the menu
 * bubbles DropToRecoveryLink. RepairPartitionCommand uses that direct path: it sets TaskArgs to
 * MainMenu and TaskArgs3 or TaskArgs4 from the chosen entry, runs ExecutePageLoaded, then puts the
 * defaults back. ContentScrollViewer must be assigned before the first load, and entries for disks
 * without partitions can carry backup records from BackupAndReStoreListModel.ReStoreConfigDetail.
 */
using TS.MvvmLight.Command;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using WindowsPartitionManager.Helper;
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
        /// <summary>
        /// Chosen from TaskArgs on each page load; when TaskArgs is null or empty it keeps the
        /// value it had, so the previous view is built again.
        /// </summary>
        public RepairPartitionMenuType ViewType { get; set; }

        public WindowsVersionType WindowsVersion { get; set; }

        /// <summary>
        /// Read from PublicConfig.IsPE once, when the view model is constructed; a later change
        /// there is not seen here.
        /// </summary>
        public bool CurrentIsPEEnv { get; set; } = PublicConfig.IsPE;

        /// <summary>
        /// The entries the menu lists.
        /// </summary>
        public ObservableCollection<RepairPartitionInfo> RepairPartitionList { get; } = new ObservableCollection<RepairPartitionInfo>();

        /// <summary>
        /// The view type the menu opens with, by name: the partitions that need repair unless another
        /// is asked for.
        /// </summary>
        public string TaskArgs { get; set; } = nameof(RepairPartitionMenuType.ShowRepairPartition);

        /// <summary>
        /// The partitions that cannot go back to the desktop: "device path" or "device path:cloud flag".
        /// </summary>
        public string[] TaskArgs2 { get; set; }

        /// <summary>
        /// The device path of the partition to repair at once.
        /// </summary>
        public string TaskArgs3 { get; set; }

        /// <summary>
        /// The number of the disk to restore at once.
        /// </summary>
        public string TaskArgs4 { get; set; }

        /// <summary>
        /// The tip that the partitions to repair are loaded shows.
        /// </summary>
        public bool LoadRepairPartitionToast { get; set; }

        /// <summary>
        /// The data-rescue tool, quoted, that the restore command line starts with.
        /// </summary>
        public string ConnectDataRescoveryToolCommand => $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataRescoveryTool.exe")}\"";

        /// <summary>
        /// The view's scrolling area, handed over by the view.
        /// </summary>
        public ScrollViewer ContentScrollViewer { get; set; }

        #endregion

        #region ==============属性 - Command========
        /// <summary>
        /// The expression body builds a new command on every read of the property.
        /// </summary>
        public DelegateCommand DropToRecoveryLinkCommand => new DelegateCommand(() =>
        {
            BubbleEvent("DropToRecoveryLink");
            LoadRepairPartitionToast = false;
        });

        /// <summary>
        /// An entry opens the repair of what it lists: its partition is repaired at once, a disk
        /// without partitions is restored at once from its backup, anything else goes to the
        /// recovery screen. The menu then opens with its list again.
        /// </summary>
        public DelegateCommand<RepairPartitionInfo> RepairPartitionCommand => new DelegateCommand<RepairPartitionInfo>(e =>
        {
            // MainMenu names none of the three list views, so OnPageLoaded passes them by and
            // reaches the TaskArgs3 and TaskArgs4 checks.
            TaskArgs = nameof(RepairPartitionMenuType.MainMenu);
            TaskArgs3 = e.Partition?.Device_id;
            // TaskArgs4 is set only for an entry with no partition but with a backup record, and
            // it holds the target disk number as text: TargetDiskID 1 gives "1". An entry with
            // neither a partition nor a backup record leaves both TaskArgs3 and TaskArgs4 null, so
            // that load ends in DropToRecoveryLink.
            TaskArgs4 = e.Partition == null && e.BackUpImageInfo != null ? e.TargetDiskID.ToString() : null;
            ExecutePageLoaded.Execute();
            // The defaults come back after the load, so the next load, such as the one from
            // OnRefreshDisk, lists the partitions to repair instead of repeating the direct
            // repair.
            TaskArgs = nameof(RepairPartitionMenuType.ShowRepairPartition);
            TaskArgs3 = TaskArgs4 = null;
        });

        #endregion


        public PartitionRepairMenuVM()
        {
            _logger.Info("PartitionRepairMenuVM");
        }


        #region 函数区
        /// <summary>
        /// Reads the disks again and lists them anew.
        /// </summary>
        protected override void OnRefreshDisk()
        {
            // The base refresh runs before OnPageLoaded, which rebuilds the list with whatever
            // TaskArgs values are set at that moment.
            base.OnRefreshDisk();
            OnPageLoaded();
        }

        /// <summary>
        /// Hands an event of the menu itself to the screen that answers it.
        /// </summary>
        private void BubbleEvent(string eventName)
        {
            PartitionRepairMenuEvents.BubbleEvent(null, eventName);
        }

        /// <summary>
        /// The order of the checks decides the outcome: a list view from TaskArgs wins, then a
        /// device path in TaskArgs3, then a disk number in TaskArgs4, and with none of them the
        /// menu drops to the recovery link. The TaskArgs4 path also fills the list first, but only
        /// to find its entry.
        /// </summary>
        protected override void OnPageLoaded()
        {
            // ContentScrollViewer is used without a null check, so the view must hand it over
            // before the first load. Each load starts scrolled to the top.
            ContentScrollViewer.ScrollToTop();
            // Called before any lookup into App.DiskInfoCollection below.
            HardwareHelper.ReadDisksIfNone();
            if (!string.IsNullOrEmpty(TaskArgs))
            {
                // Enum.Parse matches the member name case-sensitively and throws ArgumentException
                // for a string that names no member.
                ViewType = (RepairPartitionMenuType)Enum.Parse(typeof(RepairPartitionMenuType), TaskArgs);
            }
            // The list is emptied for every view, so the TaskArgs3 path leaves the menu without
            // entries.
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
                _logger.Info(LogHelper.LogEventTypeStr(LogEventType.PerformanceMonitor), "一键排查不可带回桌面分区", "修复菜单:展示多个不可回退到桌面的分区列表");
                List<PartitionInfo> showPartitionInfos = new List<PartitionInfo>();
                // TaskArgs2 is read without a null check in this view, so the caller must set it.
                // Null or empty elements are skipped, and the menu keeps the order of the array.
                for (int i = 0; i < TaskArgs2.Length; i++)
                {
                    if (!string.IsNullOrEmpty(TaskArgs2[i]))
                    {
                        if (TaskArgs2[i].Contains(":"))
                        {
                            // For "path:flag" the text before the first colon is the device path
                            // and the text after it is the cloud flag; any further colon-separated
                            // part is ignored.
                            var splitStr = TaskArgs2[i].Split(':');
                            // Find returns null when no partition has this DevicePath2, and the
                            // entry is then left out.
                            var showPartitionInfo = App.DiskInfoCollection.Disks.SelectMany(d => d.Partitions).FirstOrDefault(t => t.Device_id == splitStr[0]);
                            if (showPartitionInfo != null)
                            {
                                // Convert.ToInt32 parses the flag, so "path:1" sets IsCloudDisk to
                                // 1, and an empty or non-numeric flag throws FormatException.
                                showPartitionInfo.IsCloudDisk = Convert.ToInt32(splitStr[1]);
                                showPartitionInfos.Add(showPartitionInfo);
                            }
                            // The continue keeps a colon entry from also going through the plain
                            // lookup below.
                            continue;
                        }
                        // Entries without a colon are added as found; one that matches nothing is
                        // left out.
                        showPartitionInfos.AddRange(App.DiskInfoCollection.Disks.SelectMany(d => d.Partitions).Where(t => t.Device_id == TaskArgs2[i]).Take(1));
                    }
                }
                _logger.Info("入口2", $"showPartitionInfos数量：{showPartitionInfos.Count}");

                // The found partitions become the menu entries;
                // ShowUnableBackToDesktopPartitionList clears the list again before it adds them.
                ShowUnableBackToDesktopPartitionList(showPartitionInfos);
            }
            else if (!string.IsNullOrEmpty(TaskArgs3))
            {
                _logger.Info($"入口3：{TaskArgs3}");
                _logger.Info(TracerHelper.TraceMemoryStr());
                _logger.Info(TracerHelper.TraceMemoryStr());
                _logger.Info(TracerHelper.TraceMemoryStr());
                _logger.Info(TracerHelper.TraceMemoryStr());
                _logger.Info(TracerHelper.TraceMemoryStr());
                _logger.Info(TracerHelper.TraceMemoryStr());
                _logger.Info(TracerHelper.TraceMemoryStr());
                // The disks are refreshed first, so that IsSystemDisk is set before the lookup below:
                // the disk holding the partition, else the current system disk.
                HardwareHelper.RefreshHardware();
                // A partition found by exact path selects its own disk. Otherwise the system disk
                // is searched, and the suffix match below depends on that fallback.
                var disk = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Partitions.Any(p => p.Device_id == TaskArgs3)) ?? App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Is_system_disk);
                _logger.Info($"磁盘、目标分区数量{disk.Partition_count}  : {TaskArgs3}");
                // Exact match on the device path. After the system-disk fallback this finds
                // nothing, and the suffix branch below takes over.
                var partition = disk.Partitions.FirstOrDefault(p => p.Device_id == TaskArgs3);
                _logger.Info($"获取到对应的目标分区为{partition?.Device_id}，分区类型为{partition?.Partition_type}");
                if (partition != null)
                {
                    // Basic partitions go straight to the repair confirmation; EfiOrMsr, System
                    // and IceFish2 partitions open the main repair menu; any other type shows a
                    // message and returns to the recovery link.
                    if (partition.Partition_type == PartitionType.Basic)
                    {
                        partition.BubbleEvent("ConfirmPartitionRepair");
                    }
                    else if (partition.Partition_type == PartitionType.EfiOrMsr || partition.Partition_type == PartitionType.System || partition.Partition_type == PartitionType.IceFish2)
                    {
                        partition.BubbleEvent("ShowPartitionRepairMenuMain");
                    }
                    else
                    {
                        IoC.Get<IMessageBoxService>().Show("获取分区类型失败", "此时您点击的菜单并非分区修复菜单，将自动为您跳转回桌面");
                        BubbleEvent("DropToRecoveryLink");
                    }
                }
                else
                {
                    _logger.Info($"{TaskArgs3} 获取失败，改用从当前系统中获取目标分区(Field字段指定)");
                    // The fallback matches any partition whose DevicePath2 ends with TaskArgs3,
                    // and takes the first match. Unlike the exact match, it routes only Basic and
                    // EfiOrMsr partitions; no match at all takes the message and return below.
                    var partition2 = disk.Partitions.FirstOrDefault(p => p.Device_id.EndsWith(TaskArgs3));
                    _logger.Info($"获取到对应的目标分区为{partition2?.Device_id}，分区类型为{partition2?.Partition_type}");
                    if (partition2?.Partition_type == PartitionType.Basic)
                    {
                        partition2.BubbleEvent("ConfirmPartitionRepair");
                    }
                    else if (partition2?.Partition_type == PartitionType.EfiOrMsr)
                    {
                        partition2.BubbleEvent("ShowPartitionRepairMenuMain");
                    }
                    else
                    {
                        IoC.Get<IMessageBoxService>().Show("获取分区类型失败", "此时您点击的菜单并非分区修复菜单，将自动为您跳转回桌面");
                        BubbleEvent("DropToRecoveryLink");
                    }
                }
            }
            else if (!string.IsNullOrEmpty(TaskArgs4))
            {
                // The one-click repair works on the entries the list of partitions to repair gives.
                // If no entry matches DiskID, index 0 is used, so the first list entry decides the
                // action.
                ShowRepairPartitionList();
                int partition = 0;
                // Turns the disk number text written by RepairPartitionCommand back into an int.
                int DiskID = SizeStringHelper.ObjectToInt(TaskArgs4);
                // The scan runs from the end, so when several entries share the disk number, the
                // last one is chosen; an entry without a partition counts for its target disk.
                for (int i = RepairPartitionList.Count; i > 0; i--)
                {
                    // Example: entries with disk numbers 0, 1, 1 and DiskID 1. The scan starts at
                    // i = 3, checks entry 2, matches it and sets partition to 2.
                    if (DiskID == (RepairPartitionList[i - 1].Partition?.OwerDisk.Index ?? RepairPartitionList[i - 1].TargetDiskID))
                    {
                        partition = i - 1;
                        break;
                    }
                }
                // An empty list shows the data-error message. The list is empty only when there
                // are no disks, or when every disk has partitions and none of them needs repair.
                if (RepairPartitionList.HasItem())
                {
                    // An entry with a partition is routed like the suffix match above: Basic goes
                    // to the repair confirmation, EfiOrMsr to the main menu, and any other type to
                    // a message and back to the recovery link.
                    if (RepairPartitionList[partition].Partition != null)
                    {
                        if (RepairPartitionList[partition].Partition.Partition_type == PartitionType.Basic)
                        {
                            RepairPartitionList[partition].Partition.BubbleEvent("ConfirmPartitionRepair");
                        }
                        else if (RepairPartitionList[partition].Partition.Partition_type == PartitionType.EfiOrMsr)
                        {
                            RepairPartitionList[partition].Partition.BubbleEvent("ShowPartitionRepairMenuMain");
                        }
                        else
                        {
                            IoC.Get<IMessageBoxService>().Show("获取分区类型失败", "此时您点击的菜单并非分区修复菜单，将自动为您跳转回桌面");
                            BubbleEvent("DropToRecoveryLink");
                        }
                    }
                    else
                    {
                        //无分区状态，至少有一个有数据的分区？
                        //由于从ShowRepairPartitionList方法里获取的分区列表来进行展示的一键修复处理，所以会把无分区的磁盘也返回来，这里需要处理下
                        int xRepairPartOnNoDiskCount = 0;
                        // The chosen entry only shows that the disk has no partitions. This scan
                        // looks again over the whole list for entries without a partition whose
                        // TargetDiskID equals DiskID, and such an entry need not be the chosen
                        // one.
                        for (int ix = 0; ix < RepairPartitionList.Count; ix++)
                        {
                            var repairInfo = RepairPartitionList[ix];
                            var partitionInfo = repairInfo.Partition;

                            if (partitionInfo == null && DiskID == repairInfo.TargetDiskID)
                            {

                                // Only the first matching entry starts the tool; later ones for
                                // the same disk are only logged and counted. Example: two backup
                                // records for disk 1 give one tool run, built from the first
                                // record.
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
                                    // PartitionTableType.
                                    cmdToRunB += CommandBuilder.DiskProtocolType(RepairPartitionList[partition].Partition?.OwerDisk?.Bus_type ?? 0);
                                    // This branch is reached only when the entry at index
                                    // partition has no Partition, so these three values come out
                                    // as 0, the default PartitionTableType cast to int, and 0.
                                    cmdToRunB += CommandBuilder.DiskPartitionStyle((int)(RepairPartitionList[partition].Partition?.OwerDisk?.Dpt_type ?? default(PartitionTableType)));
                                    cmdToRunB += CommandBuilder.DiskLogicSectorSize(RepairPartitionList[partition].Partition?.OwerDisk?.Sector_size ?? 0);


                                    // The image path, partition description and GUID come from the
                                    // matching entry's backup record, not from the entry at index
                                    // partition.
                                    cmdToRunB += CommandBuilder.BackupImgFile(RepairPartitionList[ix].BackUpImageInfo.ImageFileFullPath);
                                    cmdToRunB += CommandBuilder.SaveDataDiskLetter(RepairPartitionList[ix].BackUpImageInfo.PartitionDesc);
                                    cmdToRunB += CommandBuilder.PartitionGUID(RepairPartitionList[ix].BackUpImageInfo.PartitionGUID);
                                    // The target passed here is the backup record's DiskID, the
                                    // number ShowRepairPartitionList matched to the disk without
                                    // partitions. TargetDiskSize below is the found target disk's
                                    // size, or the source disk's size when no target disk was
                                    // found.
                                    cmdToRunB += CommandBuilder.TargetDiskID(RepairPartitionList[ix].BackUpImageInfo.DiskID);//目标盘
                                    cmdToRunB += CommandBuilder.TargetDiskSize(RepairPartitionList[ix].TargetDiskSize);
                                    cmdToRunB += CommandBuilder.LogicalUsbSize(0);//逻辑大小
                                    cmdToRunB += CommandBuilder.SystemVersion(PublicConfig.OSVersionFullWithBitness);
                                    cmdToRunB += CommandBuilder.VMDOrVolumeSet(false);//是否是虚拟化模式；
                                    cmdToRunB.Run();
                                }
                                else
                                {
                                    //xRepairPartOnNoDiskCount >= 1 就是多个无分区状态的磁盘
                                    _logger.Debug("可能存在的1种情况：无分区状态多磁盘还原");
                                    _logger.Debug("可能存在的1种情况：无分区状态多磁盘还原");
                                    _logger.Debug("可能存在的1种情况：无分区状态多磁盘还原");
                                    _logger.Debug("可能存在的1种情况：无分区状态多磁盘还原");
                                }
                                xRepairPartOnNoDiskCount++;
                            }

                        }


                    }
                }
                else
                {
                    IoC.Get<IMessageBoxService>().Show("打开一键修复菜单失败！原因：数据检测异常！", "数据异常");

                }
            }
            else
            {
                // Reached for MainMenu, or any view outside the three lists, when neither
                // TaskArgs3 nor TaskArgs4 is set.
                BubbleEvent("DropToRecoveryLink");
            }
        }

        /// <summary>
        /// Lists every partition of every disk as its own entry, using the Windows icon for System
        /// partitions. Each disk without partitions gets one entry described by its index, device
        /// path and size; these disk entries carry no partition and no backup record.
        /// </summary>
        private void ShowAllPartitionList()
        {
            RepairPartitionList.Clear();
            if (App.DiskInfoCollection.Disks.HasItem())
            {
                App.DiskInfoCollection.Disks.ForEach(disk =>
                {
                    if (disk.Partitions.HasItem())
                    {
                        disk.Partitions.ForEach(partition =>
                        {
                            RepairPartitionList.Add(new RepairPartitionInfo
                            {
                                Partition = partition,
                                PartitionDesc = partition.Mount_point,
                                StatusDesc = "请选择要进入的分区",
                                IconPath = $"/Images/{(partition.Partition_type == PartitionType.System ? "WinDisk" : "DiskOther")}.png",
                                WindowsVersion = NativeHelper.GetSystemVersion()
                            });
                        });
                    }
                    else
                    {
                        RepairPartitionList.Add(new RepairPartitionInfo
                        {
                            Partition = null,
                            PartitionDesc = $"对应磁盘{disk.Index} : {disk.Device_id} : {SizeStringHelper.ByteToString(disk.Total_size, showUnit: true)}",
                            StatusDesc = "请选择要进入的分区",
                            IconPath = $"/Images/Disk.png",
                            WindowsVersion = NativeHelper.GetSystemVersion()
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Lists the given partitions in their given order, with the same entry shape as
        /// ShowAllPartitionList; an empty list leaves the menu empty.
        /// </summary>
        private void ShowUnableBackToDesktopPartitionList(List<PartitionInfo> partitionInfos)
        {
            _logger.Info($"显示修复提示窗体");
            RepairPartitionList.Clear();
            if (partitionInfos.HasItem())
            {
                foreach (var partition in partitionInfos)
                {
                    RepairPartitionList.Add(new RepairPartitionInfo
                    {
                        Partition = partition,
                        PartitionDesc = partition.Mount_point,
                        StatusDesc = "请选择要进入的分区",
                        IconPath = $"/Images/{(partition.Partition_type == PartitionType.System ? "WinDisk" : "DiskOther")}.png",
                        WindowsVersion = NativeHelper.GetSystemVersion()
                    });
                }
            }
        }

        /// <summary>
        /// Lists what needs repair. A partition marked UnpairedSP is shown through its disk's
        /// partition mounted as EFI, and only when that EFI partition is not OK. EfiOrMsr
        /// partitions are not listed in their own right, and other non-OK partitions are listed as
        /// they are. A disk without partitions gets one entry per backup record of that disk, or a
        /// single uninitialized-disk entry when it has no record.
        /// </summary>
        private void ShowRepairPartitionList()
        {
            RepairPartitionList.Clear();
            #region 无分区的情况         
            if (App.DiskInfoCollection.Disks.HasItem())
            {
                _logger.Info("枚举磁盘分区");
                App.DiskInfoCollection.Disks.ForEach(disk =>
                {
                    if (disk.Partitions.HasItem())
                    {
                        disk.Partitions.ForEach(partition =>
                        {
                            // A System partition is handled in full here: one that is not
                            // UnpairedSP adds nothing, whatever its symbol.
                            if (partition.Partition_type == PartitionType.System)
                            {
                                _logger.Info("System和EFI分区作为一个整体，把状态设置到EFI分区里去");
                                if (partition.RepairPartitionSymbol == RepairPartitionSymbol.UnpairedSP)
                                {
                                    // Mount_point must equal "EFI" exactly. Each UnpairedSP
                                    // partition of a disk repeats this lookup, so two such
                                    // partitions on one disk add the same EFI partition twice.
                                    var partitionTmp = partition.OwerDisk.Partitions.FirstOrDefault(f => f.Mount_point == "EFI");
                                    if (partitionTmp != null && partitionTmp.RepairPartitionSymbol != RepairPartitionSymbol.OK)
                                    {
                                        _logger.Info($"找到{partitionTmp.Device_id}");
                                        RepairPartitionList.Add(new RepairPartitionInfo
                                        {
                                            Partition = partitionTmp,
                                            PartitionDesc = partitionTmp.Mount_point,
                                            StatusDesc = partitionTmp.RepairPartitionValue,
                                            IconPath = $"/Images/WinDisk.png",
                                        });
                                    }
                                }
                            }
                            else if (partition.Partition_type == PartitionType.EfiOrMsr)
                            {

                                _logger.Info("System和EFI分区作为一个整体，忽略EFI分区处理");
                                // Inside the ForEach lambda, return only skips this partition, and
                                // the loop goes on with the next one.
                                return;
                            }
                            else if (partition.RepairPartitionSymbol != RepairPartitionSymbol.OK)
                            {
                                // Unlike the System branch, this entry uses the DiskOther icon and
                                // sets WindowsVersion.
                                if (partition.RepairPartitionSymbol == RepairPartitionSymbol.UnpairedSP)
                                {
                                    var partitionTmp = partition.OwerDisk.Partitions.FirstOrDefault(f => f.Mount_point == "EFI");
                                    if (partitionTmp != null && partitionTmp.RepairPartitionSymbol != RepairPartitionSymbol.OK)
                                    {
                                        _logger.Info($"找到{partitionTmp.Device_id}");
                                        RepairPartitionList.Add(new RepairPartitionInfo
                                        {
                                            Partition = partitionTmp,
                                            PartitionDesc = partitionTmp.Mount_point,
                                            StatusDesc = partitionTmp.RepairPartitionValue,
                                            IconPath = $"/Images/DiskOther.png",
                                            WindowsVersion = NativeHelper.GetSystemVersion()
                                        });
                                    }
                                }
                                else
                                {
                                    RepairPartitionList.Add(new RepairPartitionInfo
                                    {
                                        Partition = partition,
                                        PartitionDesc = partition.Mount_point,
                                        StatusDesc = partition.RepairPartitionValue,
                                        IconPath = $"/Images/DiskOther.png",
                                        WindowsVersion = NativeHelper.GetSystemVersion()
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
                        // Backup records belong to this disk when their DiskID equals the disk's
                        // Index.
                        var partitionHasDataList = BackupAndReStoreListModel.ReStoreConfigDetail.Where(t => t.DiskID == disk.Index).ToList();
                        if (partitionHasDataList.HasItem())
                        {
                            // Records whose PartitionDesc contains "EFI" don't count toward the
                            // status and description texts, but they still get entries below.
                            var usefulPartitions = partitionHasDataList.Where(t => !t.PartitionDesc.Contains("EFI")).ToList();
                            if (usefulPartitions.HasItem())
                            {
                                // The target disk comes from the first data record's TargetDiskID.
                                // When no disk has that index, the entries get TargetDiskID 0 and
                                // the source disk's size.
                                DiskInfo targetDisk = App.DiskInfoCollection.Disks.FirstOrDefault(t => t.Index == usefulPartitions[0].TargetDiskID);
                                if (targetDisk != null)
                                {
                                    repairPartitionValue = "无分区状态系统还原 , 目标磁盘已选好";
                                }
                                else
                                {
                                    repairPartitionValue = "无分区状态系统还原 , 目标磁盘未选择";
                                }
                                // One data record gives the single-partition text; more records
                                // give a text that includes their count, so 3 records put 3 into
                                // it.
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
                                    // A PartitionDesc longer than one character gets the first
                                    // wording. A one-character value such as "D" gets the second
                                    // wording, which adds a colon after it.
                                    RepairPartitionList.Add(new RepairPartitionInfo
                                    {
                                        BackUpImageInfo = i,
                                        Partition = null,
                                        TargetDiskID = targetDisk == null ? 0 : targetDisk.Index,
                                        TargetDiskSize = targetDisk == null ? disk.Total_size : targetDisk.Total_size,
                                        PartitionDesc = i.PartitionDesc.Length > 1 ? $"未识别磁盘在{i.PartitionDesc}进行故障还原" : $"未知磁盘在{i.PartitionDesc}:进行故障还原",
                                        StatusDesc = repairPartitionValue,
                                        PartitionDescStar = destPartitionDesc,
                                        IconPath = "/Images/DiskOther.png",
                                        WindowsVersion = NativeHelper.GetSystemVersion(),
                                    });
                                });
                            }

                            else
                            {
                                // Every record here has EFI in its description; these entries are
                                // given no TargetDiskID or TargetDiskSize.
                                partitionHasDataList.ForEach(i =>
                                {
                                    RepairPartitionList.Add(new RepairPartitionInfo
                                    {
                                        BackUpImageInfo = i,
                                        Partition = null,
                                        PartitionDesc = "无分区带数据状态",
                                        StatusDesc = "该磁盘为无分区状态",
                                        IconPath = "/Images/Disk.png",
                                        WindowsVersion = NativeHelper.GetSystemVersion()
                                    });
                                });
                            }
                        }
                        else
                        {
                            // With no backup record for this disk, one entry is added that has
                            // neither a partition nor a backup record.
                            RepairPartitionList.Add(new RepairPartitionInfo
                            {
                                Partition = null,
                                PartitionDesc = $"对应磁盘{disk.Index} : {disk.Device_id} : {SizeStringHelper.ByteToString(disk.Total_size, showUnit: true)}",
                                StatusDesc = "该磁盘为未初始化状态",
                                IconPath = "/Images/Disk.png",
                                WindowsVersion = NativeHelper.GetSystemVersion()
                            });
                        }
                    }
                });
            }
            #endregion
        }
        private bool IsPartUnpSpace(RepairPartitionInfo repairInfo)
        {
            _logger.Debug("判断有Free space的磁盘是否为无分区状态");
            var backUpImgfileName = repairInfo.BackUpImageInfo.ImageFileName;
            var hasMsr = backUpImgfileName.Contains("s_msr.wj")
                  || backUpImgfileName.Contains("s_reserved.wj");//s_reserved（106版本增加的）；

            bool addResult = false;
            if (hasMsr == false)
            {
                if (repairInfo.Partition.OwerDisk.Partition_count == 0)
                {
                    addResult = true;
                    repairInfo.StatusDesc = "空磁盘 - 需要进行故障还原";
                    RepairPartitionList.Add(repairInfo);
                }
                else
                {
                    var unpsize = (ulong)repairInfo.Partition.OwerDisk.Total_size - ((ulong)repairInfo.Partition.OwerDisk.Partitions.Sum(z => (long)z.Total_size));

                    _logger.Debug(repairInfo.BackUpImageInfo.Text_PartitionTableType + " - FreeSpace:" + SizeStringHelper.ByteToString(unpsize, showUnit: true));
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
                _logger.Debug("Uefi启动但存在part.000 磁盘不是真正意义上的unp磁盘");
                var partitionStyle = repairInfo.Partition.OwerDisk.Dpt_type;
                var hasEfi = repairInfo.BackUpImageInfo.ImageFileName.Contains("s_uefi.wj");
                var hasBIOS = repairInfo.BackUpImageInfo.ImageFileName.Contains("s_bios.wj");

                if (
                    (partitionStyle == PartitionTableType.GPT && (hasEfi == false && hasBIOS == true))
                    || ((partitionStyle == PartitionTableType.MBR || partitionStyle == PartitionTableType.Unknown || partitionStyle == PartitionTableType.Uninitialized || partitionStyle == PartitionTableType.RAW) && (hasEfi == true && hasBIOS == false))
                    )
                {
                    addResult = true;
                    repairInfo.StatusDesc = $"UEFI引导错误";
                    RepairPartitionList.Add(repairInfo);

                }
            }
            if (repairInfo.BackUpImageInfo != null)
            {
                repairInfo.BackUpImageInfo.RestoreTargetDiskNumberSet = repairInfo.BackUpImageInfo.DiskID;//目标磁盘默认和备份磁盘一致
                BackupAndReStoreListModel.ReStoreConfigDetail?.Add(repairInfo.BackUpImageInfo);
            }

            return addResult;
        }
        #endregion
    }
}
