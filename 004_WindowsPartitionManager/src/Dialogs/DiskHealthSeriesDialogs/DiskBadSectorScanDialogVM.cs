/*
 * View model for a disk bad-sector scan dialog: it lets the user pick a partition or whole disk,
 * starts, stops, pauses and resumes the scan through binary commands, and saves each finished
 * area's results to a database as history. InitCurrentProgressInfos builds one progress entry and
 * one result entry per scannable area of a disk. LoadDiskInfos turns scan results into saved rows
 * through SaveBadSectorScanPartData. The history part caches the stored rows in historyDataList,
 * derives a one-per-disk summary from them and fills the shown list according to
 * ScanHistoryDataType. The last command sent is kept in currentCmdType, so a communication failure
 * can resend it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;
using WindowsPartitionManager.ViewModels;
using TS.Language;
using System.Linq;
using TS.Downloader;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    public partial class DiskBadSectorScanDialogVM : PageVMBase
    {
        /// <summary>
        /// Raised first when the window's close command runs, before any running scan is stopped.
        /// </summary>
        public event EventHandler CloseRequested;

        /// <summary>
        /// Selects the view being shown: the main scan page, the history page, or the mode without
        /// a disk where the disk list comes from GetDiskList. ExcuteHealthTestCommand,
        /// GotoBadSectorScanPage and BackBadSectorScanPage switch between them.
        /// </summary>
        public DiskBadSectorScanWindowType DiskBadSectorScanWinType { get; set; }

        public bool IsDiskRefreshing { get; set; } = true;

        public DelegateCommand ExcuteCloseWindowCommand { get; }

        #region 磁盘坏道检测界面

        /// <summary>
        /// Partitions that LoadDiskInfos searches by disk index, start sector and sector count to
        /// recover a record's mount point and partition number.
        /// </summary>
        public ObservableCollection<PartitionInfo> ScanPartitions { get; set; }

        /// <summary>
        /// Byte size of the chosen scan target. A selection sets it, and InitCurrentProgressInfos
        /// resets it to 0.
        /// </summary>
        public long ScanDiskTotalSize { get; set; }

        public long ScanCurrentOffset { get; set; }

        public ObservableCollection<DiskInfo> HealthTestDiskInfoCollection { get; set; }

        public DiskInfo SelectedHealthTestDisk { get; set; }

        public PartitionInfo SelectedHealthTestPartition { get; set; }

        /// <summary>
        /// Holds either a PartitionInfo or a DiskInfo, or null when nothing is chosen.
        /// GoToHistoryDetailView refuses to open the history view while it is null.
        /// </summary>
        public object SelectedScanTarget { get; set; }

        public bool IsHealthTestDiskDropDownOpen { get; set; }

        public bool IsExcutingTest { get; set; }

        public bool IsCompletedTest { get; set; }

        /// <summary>
        /// One entry per partition whose file system passes the filter, plus at most one entry for
        /// unallocated space, rebuilt by InitCurrentProgressInfos.
        /// </summary>
        public ObservableCollection<BadSectorScanPartProgressModel> ScanPartitionProgressInfos
        {
            get;
            set;
        }

        /// <summary>
        /// Built in the same order as ScanPartitionProgressInfos, one result model per area. Each
        /// model carries the stored row's Id when a row exists, so a later save updates that row.
        /// </summary>
        public ObservableCollection<BadSectorScanPartDataModel> ScanResultPartDatas
        {
            get;
            set;
        }

        /// <summary>
        /// Keyed as disk-letter-0xStart-0xSize. LoadDiskInfos uses it to carry a known row Id onto
        /// a new result.
        /// </summary>
        private readonly Dictionary<string, BadSectorScanPartDataModel> scanPartDatasDic = new Dictionary<string, BadSectorScanPartDataModel>();

        /// <summary>
        /// Stays null until LoadBadSectorHistoryData reads the database. The filtering, paging and
        /// deletion code works on this cached list, not on fresh queries.
        /// </summary>
        private List<DiskBadSectorScanHistoryDataModel> historyDataList;

        /// <summary>
        /// Sum of the bad-sector counts of the areas that have a stored result. It is recomputed in
        /// InitCurrentProgressInfos and copied to the disk.
        /// </summary>
        public int TotalBadSectorCount { get; set; }

        public DelegateCommand<object> ExecuteHealthTestPartitionSelected { get; }

        public DelegateCommand ExcuteHealthTestRunCommand { get; }

        public DelegateCommand ExcutMiniSizeCommand { get; }

        public DelegateCommand ExcuteGoToTestHistoryViewCommand { get; }

        /// <summary>
        /// 磁盘坏道检测无软件直接扫描
        /// </summary>
        public DelegateCommand ExcuteDirectScanCommand { get; }

        /// <summary>
        /// All collections are created before the commands, so a command that runs straight after
        /// construction never sees a null list.
        /// </summary>
        public DiskBadSectorScanDialogVM()
        {
            ScanPartitions = new ObservableCollection<PartitionInfo>();
            HealthTestDiskInfoCollection = new ObservableCollection<DiskInfo>();
            ScanPartitionProgressInfos = new ObservableCollection<BadSectorScanPartProgressModel>();
            ScanResultPartDatas = new ObservableCollection<BadSectorScanPartDataModel>();
            DiskBadSectorScanHistoryDatas = new ObservableCollection<DiskBadSectorScanHistoryShowDataModel>();

            ExcuteCloseWindowCommand = new DelegateCommand(CloseWindowCommand);
            ExecuteHealthTestPartitionSelected = new DelegateCommand<object>(ExecuteHealthTestPartitionSelectedCommand);
            ExcuteHealthTestRunCommand = new DelegateCommand(ExecuteCommand);
            ExcutMiniSizeCommand = new DelegateCommand(ExecuteMiniSizeCommand);
            // A null filter shows the history rows of every disk, subject to the 10 or 50 limit.
            ExcuteGoToTestHistoryViewCommand = new DelegateCommand(() => GoToHistoryDetailView(null));
            ExcuteDirectScanCommand = new DelegateCommand(ExcuteHealthTestCommand);
            ExcuteGotoBadSectorScanPageCommand = new DelegateCommand(GotoBadSectorScanPage);
            ExcuteDeleteBadSectorScanHistoryDataCommand = new DelegateCommand<object>(DeleteBadSectorScanHistoryData);
            ExcuteBackBadSectorScanPageCommand = new DelegateCommand(BackBadSectorScanPage);
            ExcuteHistoryDataDeleteAllCommand = new DelegateCommand(HealthTestHistoryDataDeleteAllCommand);
            ExcuteChangeHistoryDataSortCommand = new DelegateCommand<string>(ChangeHistoryDataSort);
            ExcuteDataHistorySettingCommand = new DelegateCommand(DataHistorySetting);
        }

        /// <summary>
        /// Stops the disk-info check and the scan timer when the page goes away, so neither keeps
        /// running for a page that is closed.
        /// </summary>
        protected override void OnPageUnLoaded()
        {
            NeedCheckHealthTestDiskInfo = false;
            StopTimer();
        }

        /// <summary>
        /// Refreshes the disk list with false whenever the base page reports changed disk info.
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
            UpdateHealthTestDiskInfo(false);
        }

        /// <summary>
        /// 点击分区被选中
        /// </summary>
        /// <param name="e"></param>
        private void ExecuteHealthTestPartitionSelectedCommand(object e)
        {
            if (e is PartitionInfo partitionInfo)
            {
                // Unreadable partitions, EFI partitions, reserved partitions and cloud-disk entries
                // cannot be scanned. They are matched by their localized label text, so a changed
                // language string would let them through.
                if (partitionInfo.Can_read && partitionInfo.Name != LanguageHelper.GetString("mainwindow_efi_part_disk_info") &&
                    partitionInfo.Name != LanguageHelper.GetString("mainwindow_retain_part_disk_info") &&
                    partitionInfo.Name != LanguageHelper.GetString("tsclouddisk_string23"))
                {
                    // The partition size is in bytes.
                    ScanDiskTotalSize = (long)partitionInfo.Total_size;
                    _logger.Info("Select Partition Disk Number：" + partitionInfo.OwerDisk?.Index + "\t Partition Number : " + partitionInfo.Index + "\t Drive Letter : " + partitionInfo.Mount_point);
                    IsHealthTestDiskDropDownOpen = false;
                    SelectedScanTarget = partitionInfo;
                }
                else
                {
                    // A rejected partition leaves the list open and keeps the previous target and
                    // size, so the user can pick another one.
                    IsHealthTestDiskDropDownOpen = true;
                }
            }
            else
            {
                // Any value that is neither a partition nor a disk changes nothing here, but still
                // raises the change notification below.
                if (e is DiskInfo diskInfo)
                {
                    // A whole-disk target is sized from its byte size.
                    ScanDiskTotalSize = diskInfo.Total_size;
                    _logger.Info("Select Disk Number：" + diskInfo.Index);
                    IsHealthTestDiskDropDownOpen = false;
                    SelectedScanTarget = diskInfo;
                }
            }
            // The target list closes once a target is taken, and the target's size is shown.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// 点击开始或停止检测磁盘坏道
        /// </summary>
        private void ExecuteCommand()
        {
            // The same button toggles the scan. The current value of IsExcutingTest decides
            // whether this click stops the scan or starts it again.
            ControlCmdType comType;
            if (IsExcutingTest)
            {
                _logger.Info("Button Click : Stop Bad Sector Test");
                Stop_Bad_Scan = false;
                comType = ControlCmdType.StopBadSectorScan;
                IsAborting = false;
                // In the mode without a disk, stopping also brings up the check-and-repair prompt.
                if (DiskBadSectorScanWinType == DiskBadSectorScanWindowType.BadSectorScanWithOutDisk)
                {
                    ShowIsCheckAndRepairBadSectorDialog = true;
                }
            }
            else
            {
                _logger.Info("Button Click : Start Bad Sector Test");
                Stop_Bad_Scan = true;
                comType = ControlCmdType.ReStartBadSectorScan;
                IsAborting = true;
            }
            // The chosen command goes to StartOrStopThisTest. For example, a click while a scan
            // runs sends StopBadSectorScan.
            StartOrStopThisTest(comType);
        }

        /// <summary>
        /// 最小化窗口
        /// </summary>
        private void ExecuteMiniSizeCommand()
        {
            // Only the window state changes. The scan and its timer keep going while the window is
            // minimized.
            _logger.Info("Button Click : Minimize Bad Sector Test Windows");
            WindowVM.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseWindowCommand()
        {
            CloseRequested?.Invoke(this, new EventArgs());
            // ExecuteCommand is called only while a test runs, so it always sends a stop here and
            // never starts a new scan just before the view closes.
            if (IsExcutingTest)
                ExecuteCommand();
            _logger.Info("Button Click : Close Bad Sector Test Windows");
            CloseDiskBadSectorScanView();
        }

        public void PauseBadSectorScan()
        {
            // In the mode without a disk, the repair prompt is raised even when no scan is
            // running.
            if (DiskBadSectorScanWinType == DiskBadSectorScanWindowType.BadSectorScanWithOutDisk)
            {
                ShowIsCheckAndRepairBadSectorDialog = true;
            }

            _logger.Info("Bad Sector Event : Pause Bad Sector Scan");
            // The pause command is sent only for a running scan, so a pause with nothing running
            // sends nothing.
            if (IsExcutingTest)
                StartOrStopThisTest(ControlCmdType.PauseBadSectorScan);
        }

        public void ResumeBadSectorScan()
        {
            _logger.Info("Bad Sector Event : Resume Bad Sector Scan");
            // Resume is sent only when no scan runs and the health test view is not open, so a
            // double resume, or a resume over that view, is ignored.
            if (!IsExcutingTest && !isOpenedHealthTestView)
                StartOrStopThisTest(ControlCmdType.ResumeBadSectorScan);
        }

        private void AutoDetectDiskLifetime()
        {
            BinaryBase recevierInfo = new BinaryBase(ControlCmdType.TestDiskLifetime, ModuleIdType.BadSectorScan, false);

            // currentCmdType is stored after the send so that RecevierCrcCheckFailedInfo can match
            // a failure report to this command and resend it on retry.
            iBinaryCommunication.SendData(recevierInfo);
            currentCmdType = recevierInfo.Control_cmd;
            _logger.Info("Bad Sector Event : Test lifetime of selected Disk");
        }

        /// <summary>
        /// 对响应的属性赋值
        /// </summary>
        /// <param name="disk">当前测试的磁盘</param>
        /// <param name="isUsableEssentialTest">是否可正常测试</param>
        /// <param name="partition">当前测试的分区</param>
        private void UpdateTestStatus(DiskInfo disk, bool isUsableEssentialTest, PartitionInfo partition = null)
        {
            // The flags mark the scan as running and not completed, close the target list and
            // clear the abort state.
            IsExcutingTest = true;
            IsCompletedTest = false;
            IsHealthTestDiskDropDownOpen = false;
            IsAborting = false;
            // The elapsed-time counter starts only when the test can run normally.
            if (isUsableEssentialTest)
                StartTimerCounter();
        }

        /// <summary>
        /// 更新容量勾选状态
        /// </summary>
        /// <param name="diskBadSectorScanPartProgressModel"></param>
        private void UpdateIsStartedStatus(BadSectorScanBlockInfo diskBadSectorScanPartProgressModel)
        {
            // The whole update runs inside DoAction, and the progress entries are changed only
            // there.
            DoAction(() =>
            {
                // A null block resets the click and check counts of every area, for example before
                // a new pass.
                if (diskBadSectorScanPartProgressModel == null)
                {
                    foreach (var item in ScanPartitionProgressInfos)
                    {
                        item.ClickCount = item.CheckCount = 0;
                    }

                    return;
                }

                // A block whose offset is below its jump is matched by the offset itself, using
                // inclusive bounds. With an offset of 100 and a jump of 300, the area whose start
                // is at most 100 and whose end is at least 100 is marked as started. An offset
                // equal to one area's end and the next area's start matches the earlier area in
                // list order.
                if (diskBadSectorScanPartProgressModel.Offset < diskBadSectorScanPartProgressModel.OffsetJump)
                {
                    var find = ScanPartitionProgressInfos
                        .FirstOrDefault(m => diskBadSectorScanPartProgressModel.Offset >= m.Offset_Start &&
                                             diskBadSectorScanPartProgressModel.Offset <= m.Offset_End);
                    if (find != null)
                    {
                        find.IsStarted = true;
                    }
                }
                else if (diskBadSectorScanPartProgressModel.Offset - diskBadSectorScanPartProgressModel.OffsetJump > diskBadSectorScanPartProgressModel.Offset ||
                    diskBadSectorScanPartProgressModel.Offset + diskBadSectorScanPartProgressModel.GrogressSize > diskBadSectorScanPartProgressModel.Offset ||
                    diskBadSectorScanPartProgressModel.Offset + diskBadSectorScanPartProgressModel.GrogressSize >
                    diskBadSectorScanPartProgressModel.Offset - diskBadSectorScanPartProgressModel.OffsetJump)
                {
                    // In this branch the area is looked up at Offset minus OffsetJump rather than
                    // at the offset itself.
                    var find = ScanPartitionProgressInfos
                        .FirstOrDefault(m => (diskBadSectorScanPartProgressModel.Offset - diskBadSectorScanPartProgressModel.OffsetJump) >= m.Offset_Start &&
                                         (diskBadSectorScanPartProgressModel.Offset - diskBadSectorScanPartProgressModel.OffsetJump) <= m.Offset_End);
                    if (find != null)
                    {
                        find.ClickCount = find.ClickCount;
                    }
                }
            });
        }

        /// <summary>
        /// 更新已测试的容量
        /// </summary>
        /// <param name="currentOffset"></param>
        /// <param name="isCompleted"></param>
        private void UpdateProgress(long currentOffset, bool isCompleted)
        {
            // Sets the scanned position in bytes, which the view reads together with
            // ScanDiskTotalSize.
            ScanCurrentOffset = currentOffset;

            IsCompletedTest = isCompleted;

            // Completion also clears IsExcutingTest. A later button click then starts a new scan
            // instead of sending a stop.
            if (isCompleted)
            {
                IsExcutingTest = false;
                _logger.Info("Bad Sector Event : Test Scan Completed");
            }
        }

        /// <summary>
        /// 保存当前测试的总数据
        /// </summary>
        /// <param name="e"></param>
        private void LoadDiskInfos(object e)
        {
            #region 获取测试历史记录在上方统计列的显示

            PartitionRawDataHelper.GetBadSectorScanHistoryDataString(e, out var readSpeed, out var bRead, out var bCheck,
                out var bRepaired, out var mRead, out var mRepairRead);

            #endregion

            // Returns one record per scanned area, plus totals that are copied onto every record
            // below. All areas of one result therefore carry the same speed, byte and time
            // figures.
            var list = PartitionRawDataHelper.GetBadSectorScanHistoryData(e, out var totalReadSpeed, out var totalBRead, out var totalBCheck, out var totalBRepaired, out var totalMRead, out var totalMRepairRead);

            foreach (var data in list)
            {
                var historyModel = tcache.BadSectorScanHistoryMaxIDRow;
                // Records whose HistoryID is not above the cached highest saved ScanId are already
                // stored and are skipped.
                if (historyModel != null && historyModel.ScanId >= data.HistoryID) continue;
                // A record with no start or size of its own is matched against ScanPartitions by
                // disk index, start sector and sector count. When a partition matches, its mount
                // point and number are filled in.
                if (data.PartData.StartSector + data.PartData.SectorSize == 0)
                {
                    var partitionInfo = ScanPartitions.FirstOrDefault(x =>
                        x.OwerDisk?.Index == data.PartData.DiskNumber &&
                        (ulong)(x.Disk_offset / DiskBase.SectorSize) == data.PartData.StartSector &&
                        (ulong)(x.Total_size / DiskBase.SectorSize) == data.PartData.SectorSize);
                    if (partitionInfo != null)
                    {
                        data.PartData.Part_MountPoint = partitionInfo.Mount_point;
                        data.PartData.PartitionNumber = partitionInfo.Index;
                    }
                }

                data.PartData.AllReadSpeed = totalReadSpeed;
                data.PartData.BytesChecked = totalBCheck;
                data.PartData.BytesRead = totalBRead;
                data.PartData.BytesRepaired = totalBRepaired;
                data.PartData.MSecondRead = totalMRead;
                data.PartData.MSecondRepairRead = totalMRepairRead;

                #region 保存当前测试的记录

                // A disk-info row is inserted for every record that gets this far, and its new
                // Data_Id links the part row saved below. The disk name is taken from the
                // currently selected partition, not from the record.
                BadSectorScanDiskInfoModel dataInfo = new BadSectorScanDiskInfoModel()
                {
                    DiskID = data.PartData.DiskNumber,
                    Disk_Name = CurrentSelectedPartition?.OwerDisk?.Index + "：" + CurrentSelectedPartition?.OwerDisk?.Product_name,
                    ScanDate = currentScanModel.ScanTime
                };
                BadSectorScanDiskInfoDataHelper.InsertDiskBadSectorScanHistoryData(dataInfo);

                data.PartData.BadSectorScanDiskInfoID = dataInfo.Data_Id;

                #endregion

                // SectorSize is the area's sector count, so the byte size is computed in 64 bits.
                long size = (long)(data.PartData.SectorSize * DiskBase.SectorSize);
                // The key has the form disk-letter-0xStart-0xSize, for example
                // "1-C-0x800-0x3A3E000"; an area without a letter, the unallocated space, has
                // "\0". A matching cached entry makes the save an update instead of an insert.
                var target = $"{data.PartData.DiskNumber}-{data.PartData.Part_MountPoint?.FirstOrDefault()}-0x{data.PartData.StartSector:X}-0x{data.PartData.SectorSize:X}";
                // Reusing a known Id makes SaveBadSectorScanPartData update that row instead of
                // inserting a second one.
                if (scanPartDatasDic.TryGetValue(target, out var data2))
                {
                    data.PartData.Id = data2.Id;
                }

                // When the max-ID cache refuses the record, nothing more is saved for it, although
                // its disk-info row is already inserted.
                if (!tcache.BadSectorScanHistoryMaxIDRow_Execute(data))
                {
                    continue;
                }

                data.PartData.Size = size;
                SaveBadSectorScanPartData(data.PartData);
            }
        }

        private void SaveBadSectorScanPartData(BadSectorScanPartDataModel data)
        {
            // A null result saves nothing.
            if (data == null)
            {
                return;
            }

            // The processed byte count is the whole area size: the sector count times
            // DiskBase.SectorSize. The unchecked count is that size minus the bytes the model
            // reports as processed.
            var bytesProcessed = data.SectorSize * DiskBase.SectorSize;
            var bytesUnchecked = data.SectorSize * DiskBase.SectorSize - data.BytesProcessed;
            ulong sectorsDetected = (ulong)data.BadSector_Count;
            // The average speed is AllReadSpeed divided by PassCount in floating point and rounded
            // to a whole number with banker's rounding. 300 over 4 passes gives 75, and 250 over 4
            // gives 62.5, which rounds to 62. With PassCount 0 the double division yields Infinity
            // or NaN instead of throwing.
            double speed = Math.Round((double)data.AllReadSpeed / data.PassCount, 0);
            var violator = "-";
            // Read, checked and repaired bytes are joined as "read/checked/repaired", and the two
            // times as "read/repair-read".
            var repairedData = $"{data.BytesRead}/{data.BytesChecked}/{data.BytesRepaired}";
            var repairedTime = $"{data.MSecondRead}/{data.MSecondRepairRead}";

            BadSectorScanPartDataModel model2 = new BadSectorScanPartDataModel
            {
                Id = data.Id,
                DiskNumber = data.DiskNumber,
                Part_MountPoint = data.Part_MountPoint,
                BadSector_Count = data.BadSector_Count,
                DiskName = data.DiskName,
                ScanTime = data.ScanTime,
                Size = data.Size,
                PartitionNumber = data.PartitionNumber,
                PartitionDataName = data.PartitionDataName,
                StartSector = data.StartSector,
                SectorSize = (ulong)data.SectorSize,
                AllSectorCount = data.AllSectorCount,
                BytesChecked = data.BytesChecked,
                BytesRead = data.BytesRead,
                BytesRepaired = data.BytesRepaired,
                PassCount = data.PassCount,
                MinReadMill = data.MinReadMill,
                MaxReadMill = data.MaxReadMill,
                MSecondRead = data.MSecondRead,
                MSecondRepairRead = data.MSecondRepairRead,
                Result = data.Result,
                AllReadSpeed = data.AllReadSpeed,
                BytesProcessed = bytesProcessed,
                BytesUnchecked = bytesUnchecked,
                SectorsDetected = sectorsDetected,
                Speed = speed,
                Violator = violator,
                RepairedData = repairedData,
                RepairedTime = repairedTime,
                BadSectorScanDiskInfoID = data.BadSectorScanDiskInfoID
            };
            // An Id above zero comes from an earlier stored row, so that row is updated. Otherwise
            // a new row is inserted.
            if (model2.Id > 0)
            {
                BadSectorScanPartDataHelper.UpdateDiskBadSectorScanPartData(model2);
            }
            else
            {
                BadSectorScanPartDataHelper.InsertDiskBadSectorScanPartData(model2);
            }
        }

        /// <summary>
        /// 初始化进度条
        /// </summary>
        /// <param name="e"></param>
        private void InitCurrentProgressInfos(object e)
        {
            // Only a DiskInfo is accepted. A partition or null leaves the lists and flags
            // untouched.
            if (!(e is DiskInfo diskInfo))
            {
                return;
            }

            TotalBadSectorCount = 0;
            var allInformationDto = BadSectorScanPartDataHelper.SelectBadSectorScanHistoryData();
            var value = allInformationDto.Select(m => m.PartData).Where(m => m.DiskNumber == diskInfo.Index).ToList();
            // Stored results are matched by start sector against the progress entries that are
            // present before the list is cleared below. Each match adds its count to
            // TotalBadSectorCount.
            foreach (var item in value)
            {
                var n = ScanPartitionProgressInfos.FirstOrDefault(m => m.StartSector == item.StartSector);
                if (n != null)
                {
                    n.IsLastTestPart = true;
                    n.BadSectorCount = item.BadSector_Count;
                    TotalBadSectorCount += n.BadSectorCount;
                }
            }
            diskInfo.TotalBadSectorCount = TotalBadSectorCount;

            ScanPartitionProgressInfos.Clear();
            ScanResultPartDatas.Clear();

            if (diskInfo.Partitions != null)
            {
                foreach (var item in diskInfo.Partitions)
                {
                    // Partitions whose file system type name does not pass IsMatchFilesystem get
                    // no progress entry and no result entry.
                    if (!carryDataHelper.IsMatchFilesystem(item.System_type.ToString()))
                    {
                        continue;
                    }

                    // "#" is shown as the label unless a stored result for this partition supplies
                    // a mount point.
                    string driveLetter = "#";
                    BadSectorScanPartDataModel diskBadSectorScanPartDataModel =
                        BadSectorScanPartDataHelper.SelectDiskBadSectorScanPartDataByPartition(item);
                    if (diskBadSectorScanPartDataModel != null)
                    {
                        driveLetter = diskBadSectorScanPartDataModel.Part_MountPoint;
                    }

                    long totalSize = (long)item.Total_size;
                    BadSectorScanPartProgressModel diskBadSectorScanPartProgressModel =
                        new BadSectorScanPartProgressModel("-1", driveLetter, diskInfo.Index,
                            item.Index, 0, totalSize,
                            totalSize)
                        {
                            IsSelected = false,
                            IsLastTestPart = diskBadSectorScanPartDataModel != null,
                            BadSectorCount = diskBadSectorScanPartDataModel?.BadSector_Count ?? 0,
                            IsReadOnlyPart = ReadOnlyPartitions.Exists(x =>
                                           x.DiskNumber == item.OwerDisk.Index && x.PartitionNumber == item.Index),
                            StartSector = (ulong)(item.Disk_offset / DiskBase.SectorSize),
                            PartitionSize = (long)(item.Total_size / DiskBase.SectorSize),
                            FileSystem = item.System_type.ToString()
                        };
                    ScanPartitionProgressInfos.Add(diskBadSectorScanPartProgressModel);
                    BadSectorScanPartDataModel badSectorScanPartResultModel = new BadSectorScanPartDataModel(diskInfo.Index, diskBadSectorScanPartProgressModel.Part_Label, item.Index,
                        item.Name, (ulong)(item.Disk_offset / DiskBase.SectorSize), DiskBase.SectorSize,
                        (long)(item.Total_size / DiskBase.SectorSize));
                    // Only the earlier result's Id is carried over, so a new scan updates the same
                    // database row; its counts start from zero.
                    if (diskBadSectorScanPartDataModel != null)
                    {
                        badSectorScanPartResultModel.Id = diskBadSectorScanPartDataModel.Id;
                    }

                    ScanResultPartDatas.Add(badSectorScanPartResultModel);
                }
            }

            // Only the first unallocated region becomes an area. It uses partition number 0 and an
            // empty label, and its stored result is looked up by disk index and 0.
            if (diskInfo.Partitions.Any(p => p.Partition_type == PartitionType.Unallocated))
            {
                var larget = diskInfo.Partitions.First(p => p.Partition_type == PartitionType.Unallocated);
                long totalSize = (long)larget.Total_size;
                var reulst = BadSectorScanPartDataHelper.SelectDiskBadSectorScanPartDataByDisk(diskInfo.Index, 0);
                BadSectorScanPartProgressModel diskBadSectorScanPartProgressModel2 =
                    new BadSectorScanPartProgressModel("-1", "", diskInfo.Index, 0, 0, totalSize, totalSize)
                    {
                        IsSelected = false,
                        IsLastTestPart = reulst != null,
                        BadSectorCount = reulst?.BadSector_Count ?? 0,
                        IsReadOnlyPart = ReadOnlyPartitions.Exists(x =>
                                       x.DiskNumber == diskInfo.Index && x.PartitionNumber == 0),
                        StartSector = (ulong)(larget.Disk_offset / DiskBase.SectorSize),
                        PartitionSize = (long)(larget.Total_size / DiskBase.SectorSize),
                        FileSystem = larget.System_type.ToString()
                    };
                ScanPartitionProgressInfos.Add(diskBadSectorScanPartProgressModel2);
                BadSectorScanPartDataModel badSectorScanPartResultModel2 =
                    new BadSectorScanPartDataModel(diskInfo.Index, diskBadSectorScanPartProgressModel2.Part_Label,
                        0, "", (ulong)(larget.Disk_offset / DiskBase.SectorSize), DiskBase.SectorSize,
                        (long)(larget.Total_size / DiskBase.SectorSize));
                if (reulst != null)
                {
                    badSectorScanPartResultModel2.Id = reulst.Id;
                }

                ScanResultPartDatas.Add(badSectorScanPartResultModel2);
            }
            // After the lists are rebuilt, the dialog returns to idle: no target, no size, no
            // offset and no running or completed scan.
            IsHealthTestDiskDropDownOpen = false;
            IsExcutingTest = false;
            IsCompletedTest = false;
            ScanCurrentOffset = 0;
            ScanDiskTotalSize = 0;
            IsAborting = false;
            SelectedScanTarget = null;
        }

        #endregion
        #region 磁盘坏道检测无软件直接扫描

        /// <summary>
        /// CRC校验错误会发送消息
        /// </summary>
        /// <param name="e"></param>
        private void RecevierCrcCheckFailedInfo(BaseLibCommunicationInfo<string> e)
        {
            // Reports about other commands are ignored. Only one naming the last command sent
            // here, such as TestDiskLifetime, is handled.
            if (e.Data == currentCmdType.ToString())
            {
                // Only the retry limit, the timeout retry limit and a failure to open the receive
                // file raise the retry or cancel prompt.
                if ((e.LibReceiveState == ProtocolState.RetryMaxError || e.LibReceiveState == ProtocolState.TimeoutRetryMaxError || e.LibReceiveState == ProtocolState.ReceiveFileOpenFileFailed))
                {
                    DoAction(() =>
                    {
                        MsgBoxReturnInfo msgBoxReturnInfo = MessageBoxHelper.ShowErrorRetryCancelMsgTip(e.LibReceiveState.ToString(), exitTitile: "bad_sector_detect_fail");
                        switch (msgBoxReturnInfo.MsgType)
                        {
                            case MsgType.RE_TRY_MSG:
                                // Retry resends the same command that failed.
                                StartOrStopThisTest(currentCmdType);
                                break;
                            case MsgType.CANCEL_MSG:
                                // Cancel leaves the scan stopped and marks the health test view as
                                // closed, so ResumeBadSectorScan may send again later.
                                IsExcutingTest = isOpenedHealthTestView = false;
                                break;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 获取分区信息
        /// </summary>
        /// <param name="e"></param>
        private void RecevierDirectScanDiskListInfo(BaseLibCommunicationInfo<string> e)
        {
            // The reply data is a JSON list of disks found when the program runs without a disk of
            // its own.
            List<OriginalDiskInfo> list = Global.JsonHelper.FromJson<List<OriginalDiskInfo>>(e.Data);
            // An empty list shows a no-disk message and resets the running and test flags, and no
            // disk refresh follows.
            if (list.Count <= 0)
            {
                DoAction(() =>
                {
                    MessageBoxHelper.ShowErrorRetryCancelMsgTip(LanguageHelper.GetString("bad_sector_detect_no_disk"), LanguageHelper.GetString("central_cancel"), "IDOK", LanguageHelper.GetString("bad_sector_detect_disk_directly"), LanguageHelper.GetString("disk_health_string21"), goHomeTitle: "bad_sector_detect_no_disk");
                    IsExcutingTest = isOpenedHealthTestView = false;
                    IsTest = false;
                });
                return;
            }
            list.ForEach(p =>
            {
                // Each reported disk is added as a virtual disk. The refresh below then calls
                // OnDirectScanDisksRefreshed once the disk view is rebuilt.
                carryDataHelper.AddVirtualDiskToMyDisk(p);
            });
            carryDataHelper.CallBack = OnDirectScanDisksRefreshed;
            carryDataHelper.RefreshDiskView(false);
        }

        /// <summary>
        /// 磁盘坏道检测无软件直接扫描
        /// </summary>
        private void ExcuteHealthTestCommand()
        {
            _logger.Info("Button Click : Bad Sector WithOut Software Scan");
            DiskBadSectorScanWinType = DiskBadSectorScanWindowType.BadSectorScanWithOutDisk;
            // The mode is set before GetDiskList is sent, and the reply from SendData is passed
            // straight to the list handler.
            RecevierDirectScanDiskListInfo(iBinaryCommunication.SendData(new BinaryBase(ControlCmdType.GetDiskList, ModuleIdType.DiskBadSectorDirectScan, false)));
        }
        #endregion

        #region 磁盘坏道检测历史记录

        public List<BadSectorScanDiskInfoModel> BadSectorScanDiskInfoShowDatas { get; set; }

        public ObservableCollection<DiskBadSectorScanHistoryShowDataModel> DiskBadSectorScanHistoryDatas { get; set; }

        /// <summary>
        /// 0 shows every history row, 1 the first 10 and 2 the first 50. The limit is applied in
        /// ShowDetailHistoryBadSectorInfo.
        /// </summary>
        public int ScanHistoryDataType { get; set; }

        public bool IsDeleteAllTestHistory { get; set; }

        public DelegateCommand ExcuteGotoBadSectorScanPageCommand { get; }

        public DelegateCommand<string> ExcuteChangeHistoryDataSortCommand { get; }

        public DelegateCommand<object> ExcuteDeleteBadSectorScanHistoryDataCommand { get; }

        public DelegateCommand ExcuteBackBadSectorScanPageCommand { get; }

        public DelegateCommand ExcuteHistoryDataDeleteAllCommand { get; }

        public DelegateCommand ExcuteDataHistorySettingCommand { get; }

        /// <summary>
        /// 选择的分区异常
        /// </summary>
        private void ShowRepairFailedInfoPageCommand()
        {
            _logger.Info("Button Click : Repair Failed Info");
            ShowRepairFailedInfoPage = true;
        }

        private void HealthTestHistoryDataDeleteAllCommand()
        {
            _logger.Info("Button Click : Delete All Bad Sector History Data");
            // Only the result of the last deletion in the loop is kept in result, so the shown
            // list is cleared only if that last delete succeeds.
            bool result = false, dialogResult = ShowConfirmDialog(LanguageHelper.GetString("central_return_value"),
                LanguageHelper.GetString("central_html_confirm_msg_1"));
            var diskBadSectorScanHistoryDataModels = BadSectorScanPartDataHelper.SelectBadSectorScanHistoryData();
            if (dialogResult && diskBadSectorScanHistoryDataModels != null)
            {
                foreach (var item in diskBadSectorScanHistoryDataModels)
                {
                    result = BadSectorScanPartDataHelper.DeleteBadSectorScanHistoryData(item.PartData);
                }
            }

            if (dialogResult && result)
            {
                DiskBadSectorScanHistoryDatas?.Clear();
                // After the rows are deleted, a disk-info request is started with an empty
                // callback.
                BadSectorScanDiskInfoHelper.Instance.StartReq(v => { }, "");
            }
        }

        private void GotoBadSectorScanPage()
        {
            _logger.Info("Button Click : Go Back Bad Sector Detect Page");
            // The history view is closed before the window type returns to the main scan page.
            CloseDiskBadSectorScanDataHistoryView();
            DiskBadSectorScanWinType = DiskBadSectorScanWindowType.DiskBadSectorScanMain;
        }

        public void CheckDeleteHistoryDataType(int selectIndex)
        {
            // Only index 0 rereads the database. Indexes 1 and 2 reuse the cached list unless it
            // has not been loaded yet, and any other index changes nothing.
            switch (selectIndex)
            {
                case 0:
                    {
                        ScanHistoryDataType = 0;
                        LoadBadSectorHistoryData();
                    }
                    break;
                case 1:
                    {
                        ScanHistoryDataType = 1;
                        LoadBadSectorHistoryData(10);
                    }
                    break;
                case 2:
                    {
                        ScanHistoryDataType = 2;
                        LoadBadSectorHistoryData(50);
                    }
                    break;
            }
        }

        public void LoadBadSectorHistoryData()
        {
            // The shown rows are cleared even when the query returns null. In that case the cached
            // list and the per-disk summary keep their earlier values.
            DiskBadSectorScanHistoryDatas?.Clear();
            var badSectorScanHistoryDataModels = BadSectorScanPartDataHelper.SelectBadSectorScanHistoryData();
            if (badSectorScanHistoryDataModels != null)
            {
                historyDataList = badSectorScanHistoryDataModels.ToList();
                // Only records with a read or repair-read time above zero count as scans. Each
                // disk is listed once, taken from its first such record in query order.
                BadSectorScanDiskInfoShowDatas = historyDataList.Where(x =>
                        x.PartData.MSecondRead > 0 || x.PartData.MSecondRepairRead > 0)
                    .Select(data => new BadSectorScanDiskInfoModel
                    {
                        DiskID = data.PartData.DiskNumber,
                        Disk_Name = data.DiskModelName,
                        Data_Id = data.ID.ToString(),
                        ScanDate = data.Scan_Time
                    })
                    .GroupBy(data => data.DiskID)
                    .Select(group => group.First())
                    .ToList();
            }
        }

        public void LoadBadSectorHistoryData(int takeCount)
        {
            // Without a cache the full load runs. Otherwise the per-disk summary is rebuilt from
            // the cached rows, and the row limit is applied later through ScanHistoryDataType.
            if (historyDataList == null)
            {
                LoadBadSectorHistoryData();
            }
            else
            {
                DiskBadSectorScanHistoryDatas?.Clear();
                BadSectorScanDiskInfoShowDatas = historyDataList.Where(x => x.PartData.MSecondRead > 0 || x.PartData.MSecondRepairRead > 0)
                    .Select(data => new BadSectorScanDiskInfoModel
                    {
                        DiskID = data.PartData.DiskNumber,
                        Disk_Name = data.DiskModelName,
                        Data_Id = data.ID.ToString(),
                        ScanDate = data.Scan_Time
                    })
                    .GroupBy(data => data.DiskID)
                    .Select(group => group.First())
                    .ToList();
            }
        }

        /// <summary>
        /// Builds the same one-per-disk summary from any set of records. Deletion uses it to
        /// rebuild the summary from the trimmed cache.
        /// </summary>
        private List<BadSectorScanDiskInfoModel> CreateDiskInfoShowDatas(IEnumerable<DiskBadSectorScanHistoryDataModel> records)
        {
            return records.Where(x => x.PartData.MSecondRead > 0 || x.PartData.MSecondRepairRead > 0)
                .Select(data => new BadSectorScanDiskInfoModel
                {
                    DiskID = data.PartData.DiskNumber,
                    Disk_Name = data.DiskModelName,
                    Data_Id = data.ID.ToString(),
                    ScanDate = data.Scan_Time
                })
                .GroupBy(data => data.DiskID)
                .Select(group => group.First())
                .ToList();
        }

        private void GoToHistoryDetailView(string filterDiskName)
        {
            // Check if the selected partition is empty
            if (SelectedScanTarget == null)
            {
                // With no scan target chosen, a blank-history message is shown and the view stays
                // on the current page.
                DoAction(() =>
                {
                    MessageBoxHelper.ShowErrorRetryCancelMsgTip("ScanHistoryIsBlank",
                        goHomeTitle: "bsd_test_history");
                });
                return;
            }


            _logger.Info("Button Click : Go To Bad Sector History View");
            // The callback given to OpenHealthTestHistoryView opens the performance history view
            // and fills the detail rows, and the window type is switched to the history page after
            // the call.
            OpenHealthTestHistoryView(() =>
            {
                OpenPerformanceHistoryView();
                ShowDetailHistoryBadSectorInfo(filterDiskName);
            });
            DiskBadSectorScanWinType = DiskBadSectorScanWindowType.DiskBadSectorScanHistory;
        }

        /// <summary>
        /// 显示坏道扫描历史记录
        /// </summary>
        /// <param name="filterDiskName"></param>
        private void ShowDetailHistoryBadSectorInfo(string filterDiskName)
        {
            // The rows are cleared first, so a missing cache leaves the list empty instead of
            // showing stale rows.
            DiskBadSectorScanHistoryDatas?.Clear();
            if (historyDataList == null)
            {
                return;
            }

            // 筛选出符合条件的记录
            IEnumerable<DiskBadSectorScanHistoryDataModel> filteredRecords = historyDataList;

            // 如果指定了过滤条件，则基于条件进行筛选
            if (!string.IsNullOrEmpty(filterDiskName))
            {
                // A disk-name filter ignores the 10 and 50 limits.
                filteredRecords = filteredRecords.Where(x => x.DiskModelName == filterDiskName);
            }
            else
            {
                // The 10 or 50 limit takes rows in stored order before the sort by time below. The
                // rows shown are therefore the first ones returned by the query, not the newest.
                if (ScanHistoryDataType == 2)
                {
                    filteredRecords = filteredRecords.Take(50);
                }
                else if (ScanHistoryDataType == 1)
                {
                    filteredRecords = filteredRecords.Take(10);
                }
            }

            foreach (var data in filteredRecords)
            {
                // The helper's current-scan marker is set once per shown record, so after the loop
                // it refers to the last record.
                ScanHistoryDataOpHelper.SetCurrentScanHistoryData(data.PartData.DiskNumber, data.PartData.StartSector,
                        (ulong)data.PartData.SectorSize);
                DiskBadSectorScanHistoryDatas.Add(new DiskBadSectorScanHistoryShowDataModel
                {
                    Data_Id = data.ID.ToString(),
                    DiskID = data.PartData.DiskNumber,
                    DriveLetter = data.PartData.Part_MountPoint,
                    PartitionNumber = data.PartData.PartitionNumber,
                    DiskModel = data.PartData.DiskName,
                    StartSector = data.PartData.StartSector,
                    SectorSize = data.PartData.SectorSize,
                    Size = data.PartData.Size,
                    BadSectorCount = data.PartData.BadSector_Count,
                    ReadSpeed = data.PartData.AllReadSpeed,
                    BytesChecked = data.PartData.BytesChecked,
                    BytesRead = data.PartData.BytesRead,
                    BytesRepaired = data.PartData.BytesRepaired,
                    MSecondRead = data.PartData.MSecondRead,
                    MSecondRepairRead = data.PartData.MSecondRepairRead,
                    Time = data.PartData.ScanTime
                });
            }

            //  比较时间
            DiskBadSectorScanHistoryDatas = new ObservableCollection<DiskBadSectorScanHistoryShowDataModel>(DiskBadSectorScanHistoryDatas?.OrderByDescending(x => x.Time));
        }

        private void DeleteBadSectorScanHistoryData(object e)
        {
            // The id may come as a long or as a numeric string. Any other value, null included, is
            // ignored.
            if (e is long id || long.TryParse(e as string, out id))
            {
                var part = BadSectorScanPartDataHelper.SelectBadSectorScanPartDataById(id);
                var disk = part.DiskName;
                // The confirmation text shows the disk name of the row being deleted.
                bool dialogResult = ShowConfirmDialog(LanguageHelper.GetString("central_return_value"), string.Format(LanguageHelper.GetString("central_html_confirm_msg_2p0"), disk));
                _logger.Info("Button Click : Delete Bad Sector History data");
                if (dialogResult && BadSectorScanPartDataHelper.DeleteBadSectorScanHistoryData(part))
                {
                    // A copy of the list is iterated so that a matching row can be removed from
                    // the shown collection during the loop.
                    foreach (var item in DiskBadSectorScanHistoryDatas.ToList())
                    {
                        if (item.Data_Id == id.ToString())
                        {
                            DiskBadSectorScanHistoryDatas.Remove(item);
                            // The cache and the per-disk summary are trimmed together. When no
                            // disk has a scan left, both views close and the method returns.
                            historyDataList?.RemoveAll(x => x.ID.ToString() == item.Data_Id);
                            BadSectorScanDiskInfoShowDatas = CreateDiskInfoShowDatas(historyDataList ?? new List<DiskBadSectorScanHistoryDataModel>());
                            if (BadSectorScanDiskInfoShowDatas.Count <= 0)
                            {
                                CloseDiskBadSectorScanDataHistoryView();
                                CloseDiskBadSectorScanView();
                                return;
                            }
                            break;
                        }
                    }
                }
                // Once no rows are shown, the disk-info table is read by time and, if a row comes
                // back, that disk's record is deleted by its Data_Id.
                if (DiskBadSectorScanHistoryDatas.Count <= 0)
                {
                    var model = BadSectorScanDiskInfoHelper.Instance.StartReq(m => { m.SelectByTime(); ExecuteHistoryQuery();
                    }, "")?.Data;
                    if (model != null)
                        BadSectorScanDiskInfoHelper.Instance.StartReq(m => { m.DeleteByDiskID(model.Data_Id); ExecuteHistoryQuery();
                    }, "");
                }
            }
        }

        private void BackBadSectorScanPage()
        {
            _logger.Info("Button Click : Back To Bad Sector Test Home View");
            DiskBadSectorScanWinType = DiskBadSectorScanWindowType.DiskBadSectorScanMain;
            // Returns to the main page, opens the performance history view and reselects the
            // partition that was current before, so its details show again.
            OpenPerformanceHistoryView();
            PartitionSelectedCommand(CurrentSelectedPartition);
        }
        #endregion
    }
}
