using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// The scan run over the base library: the chosen disk or partition is read block by block,
    /// the blocks reported are counted into the result rows, and the results go to the history.
    /// </summary>
    public partial class DiskBadSectorScanDialogVM
    {
        /// <summary>
        /// The scan clock ticks once a second.
        /// </summary>
        private const double ScanClockInterval = 1000;

        private readonly NamePipeBaseLibrary iBinaryCommunication = NamePipeBaseLibrary.Instance;
        private readonly BadSectorScanHistoryCache tcache = new BadSectorScanHistoryCache();
        private readonly CarryDataHelper carryDataHelper = new CarryDataHelper();
        private System.Timers.Timer scanTimer;
        private CancellationTokenSource scanCancellation;
        private Task scanTask;
        private ControlCmdType currentCmdType;
        private BadSectorScanHistoryRow currentScanModel;
        private bool isOpenedHealthTestView;

        /// <summary>
        /// Partitions in use by the running system: they are read but cannot be repaired.
        /// </summary>
        private List<(int DiskNumber, int PartitionNumber)> ReadOnlyPartitions = new List<(int DiskNumber, int PartitionNumber)>();

        /// <summary>
        /// The window that shows the dialog.
        /// </summary>
        public Window WindowVM { get; set; }

        /// <summary>
        /// The partition being scanned; null for a whole disk.
        /// </summary>
        public PartitionInfo CurrentSelectedPartition { get; set; }

        public bool NeedCheckHealthTestDiskInfo { get; set; } = true;

        /// <summary>
        /// A scan was started and not yet stopped or aborted.
        /// </summary>
        public bool Stop_Bad_Scan { get; set; }

        public bool IsAborting { get; set; }

        /// <summary>
        /// Asks whether the bad sectors found should be checked and repaired.
        /// </summary>
        public bool ShowIsCheckAndRepairBadSectorDialog { get; set; }

        public bool ShowRepairFailedInfoPage { get; set; }

        /// <summary>
        /// A direct scan of the disks is running.
        /// </summary>
        public bool IsTest { get; set; }

        /// <summary>
        /// How long the scan has run.
        /// </summary>
        public TimeSpan ScanElapsedTime { get; set; }

        protected override void OnPageLoaded()
        {
            SqliteDiskHealthDataBaseManager.Instance.InitializeDatabase();
            if (NeedCheckHealthTestDiskInfo)
            {
                UpdateHealthTestDiskInfo(true);
            }
        }

        /// <summary>
        /// Lists the disks again, with those a direct scan found; a reset also drops the chosen
        /// target.
        /// </summary>
        private void UpdateHealthTestDiskInfo(bool isReset)
        {
            HealthTestDiskInfoCollection = new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks.Concat(carryDataHelper.VirtualDisks));
            ScanPartitions = new ObservableCollection<PartitionInfo>(HealthTestDiskInfoCollection.SelectMany(e => e.Partitions));
            ReadOnlyPartitions = ScanPartitions.Where(e => e.Is_system_partition).Select(e => (e.OwerDisk?.Index ?? -1, e.Index)).ToList();
            IsDiskRefreshing = false;
            NeedCheckHealthTestDiskInfo = false;
            if (isReset)
            {
                SelectedScanTarget = null;
                SelectedHealthTestDisk = HealthTestDiskInfoCollection.FirstOrDefault();
            }
            RaisePropertyChanged(string.Empty);
        }

        private void OnDirectScanDisksRefreshed()
        {
            DoAction(() => UpdateHealthTestDiskInfo(true));
        }

        private void PartitionSelectedCommand(object target)
        {
            ExecuteHealthTestPartitionSelectedCommand(target);
        }

        /// <summary>
        /// Sends the command to the scan: a restart scans the chosen target from its start and a
        /// resume goes on with it, both followed by the blocks the scan reports; stop and pause end
        /// that and are sent once it has ended.
        /// </summary>
        private void StartOrStopThisTest(ControlCmdType cmdType)
        {
            currentCmdType = cmdType;
            scanCancellation?.Cancel();
            var running = scanTask ?? Task.CompletedTask;
            if (cmdType == ControlCmdType.ReStartBadSectorScan)
            {
                var target = SelectedScanTarget;
                var disk = target as DiskInfo ?? (target as PartitionInfo)?.OwerDisk;
                if (null == disk)
                {
                    IsHealthTestDiskDropDownOpen = true;
                    IsAborting = Stop_Bad_Scan = false;
                    RaisePropertyChanged(string.Empty);
                    return;
                }

                // The rows are built for the disk; the target and its size stay chosen.
                var size = ScanDiskTotalSize;
                InitCurrentProgressInfos(disk);
                SelectedScanTarget = target;
                ScanDiskTotalSize = size;
                CurrentSelectedPartition = target as PartitionInfo;
                currentScanModel = new BadSectorScanHistoryRow { ScanId = DateTime.Now.Ticks, ScanTime = DateTime.Now };
                foreach (var row in ScanResultPartDatas)
                {
                    row.DiskName = disk.Product_name ?? disk.Name;
                    row.ScanTime = currentScanModel.ScanTime;
                }
                ScanElapsedTime = TimeSpan.Zero;
                UpdateTestStatus(disk, true, CurrentSelectedPartition);
                FollowScan(running, new BaseLibCommunicationSendInfo<BadSectorScanStartSendInfo>
                {
                    Module_id = ModuleIdType.BadSectorScan,
                    Control_cmd = cmdType,
                    Has_data = true,
                    Data = new BadSectorScanStartSendInfo
                    {
                        Target_disk_id = disk.Device_id,
                        Offset_start = (ulong)(CurrentSelectedPartition?.Disk_offset ?? 0),
                        Offset_length = (ulong)ScanDiskTotalSize,
                        Is_ssd = disk.Disk_type == DiskMediaType.SSD
                    }
                }.Json);
            }
            else if (cmdType == ControlCmdType.ResumeBadSectorScan)
            {
                IsExcutingTest = true;
                StartTimerCounter();
                FollowScan(running, new BinaryBase(cmdType, ModuleIdType.BadSectorScan, false).Json);
            }
            else
            {
                StopTimer();
                IsExcutingTest = false;
                running.ContinueWith(t =>
                {
                    var reply = iBinaryCommunication.SendData(new BinaryBase(cmdType, ModuleIdType.BadSectorScan, false));
                    if (reply.Status == StatusType.Fault)
                    {
                        RecevierCrcCheckFailedInfo(reply);
                    }
                });
            }
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Sends the request once the previous exchange has ended and hands each reply of the scan
        /// to the page; a scan that cannot be reached is reported as a failure of the command.
        /// </summary>
        private void FollowScan(Task previous, string request)
        {
            var cancellation = scanCancellation = new CancellationTokenSource();
            var cmdType = currentCmdType;
            scanTask = previous.ContinueWith(t =>
            {
                if (!iBinaryCommunication.SendMsg(request, OnBadSectorScanReply, cancellation.Token) && !cancellation.IsCancellationRequested)
                {
                    DoAction(() =>
                    {
                        StopTimer();
                        IsExcutingTest = false;
                        RaisePropertyChanged(string.Empty);
                    });
                    RecevierCrcCheckFailedInfo(new BaseLibCommunicationInfo<string> { Module_id = ModuleIdType.BadSectorScan, Status = StatusType.Fault, Data = cmdType.ToString(), LibReceiveState = ProtocolState.RetryMaxError });
                }
            });
        }

        /// <summary>
        /// Starts the clock of the scan.
        /// </summary>
        private void StartTimerCounter()
        {
            if (null == scanTimer)
            {
                scanTimer = new System.Timers.Timer(ScanClockInterval);
                scanTimer.Elapsed += (s, e) =>
                {
                    ScanElapsedTime += TimeSpan.FromMilliseconds(ScanClockInterval);
                    RaisePropertyChanged(nameof(ScanElapsedTime));
                };
            }
            scanTimer.Start();
        }

        private void StopTimer()
        {
            scanTimer?.Stop();
        }

        /// <summary>
        /// One reply of the running scan: the blocks it read since the last. The replies go on
        /// while the scan reports Excuting; once it has finished the results are stored.
        /// </summary>
        private bool OnBadSectorScanReply(BaseLibCommunicationInfo<string> reply)
        {
            if (reply.Status == StatusType.Fault)
            {
                DoAction(() =>
                {
                    StopTimer();
                    IsExcutingTest = false;
                    RaisePropertyChanged(string.Empty);
                });
                reply.Data = currentCmdType.ToString();
                reply.LibReceiveState = ProtocolState.RetryMaxError;
                RecevierCrcCheckFailedInfo(reply);
                return false;
            }

            var batch = string.IsNullOrEmpty(reply.Data) ? null : JsonConvert.DeserializeObject<BadSectorScanBatchReceiveInfo>(reply.Data);
            DoAction(() =>
            {
                long targetStart = CurrentSelectedPartition?.Disk_offset ?? 0;
                foreach (var block in batch?.Block_info ?? new List<BadSectorScanBlockInfo>())
                {
                    UpdateIsStartedStatus(block);
                    var row = ScanResultPartDatas.FirstOrDefault(e => block.Offset >= (long)(e.StartSector * DiskBase.SectorSize) && block.Offset < (long)((e.StartSector + e.SectorSize) * DiskBase.SectorSize));
                    row?.AddBlock(block, DiskBase.SectorSize);
                    var progressRow = ScanPartitionProgressInfos.FirstOrDefault(e => e.DiskNumber == row?.DiskNumber && e.PartitionNumber == row?.PartitionNumber);
                    if (null != progressRow)
                    {
                        progressRow.BadSectorCount = row.BadSector_Count;
                        progressRow.ClickCount = row.PassCount;
                    }
                    ScanCurrentOffset = Math.Max(ScanCurrentOffset, block.Offset + block.GrogressSize - targetStart);
                }
                TotalBadSectorCount = ScanResultPartDatas.Sum(e => e.BadSector_Count);

                bool isCompleted = reply.Status == StatusType.Finish;
                UpdateProgress(ScanCurrentOffset, isCompleted);
                if (isCompleted)
                {
                    StopTimer();
                    LoadDiskInfos(ScanResultPartDatas);
                    int maxCount = SqliteDiskHealthDataBaseManager.Instance.GetRecordData(HealthDataType.BadSectorScanData);
                    if (maxCount > 0)
                    {
                        SqliteDiskHealthDataBaseManager.Instance.DeleteBadSectorHistoryDataOutOfMaxCount(maxCount);
                    }
                    Stop_Bad_Scan = false;
                }
                ScanResultPartDatas = new ObservableCollection<BadSectorScanPartDataModel>(ScanResultPartDatas);
                RaisePropertyChanged(string.Empty);
            });
            return reply.Status == StatusType.Excuting;
        }

        private void DoAction(Action action)
        {
            if (null == Application.Current)
            {
                action();
                return;
            }
            Application.Current.Dispatcher.Invoke(action);
        }

        private bool ShowConfirmDialog(string title, string text)
        {
            return DialogHelper.ShowDialog(title, text, LanguageHelper.GetString("OK"), LanguageHelper.GetString("Cancel"));
        }

        /// <summary>
        /// Leaves the scan view: nothing more is asked of the scan and the disks are read again
        /// next time.
        /// </summary>
        private void CloseDiskBadSectorScanView()
        {
            StopTimer();
            NeedCheckHealthTestDiskInfo = true;
            DiskBadSectorScanWinType = DiskBadSectorScanWindowType.DiskBadSectorScanMain;
            RaisePropertyChanged(string.Empty);
        }

        private void CloseDiskBadSectorScanDataHistoryView()
        {
            isOpenedHealthTestView = false;
            DiskBadSectorScanHistoryDatas?.Clear();
        }

        /// <summary>
        /// Opens the history with the stored records, then runs the given step.
        /// </summary>
        private void OpenHealthTestHistoryView(Action onOpened)
        {
            isOpenedHealthTestView = true;
            LoadBadSectorHistoryData();
            onOpened();
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Reads the history again with the number of records chosen.
        /// </summary>
        private void OpenPerformanceHistoryView()
        {
            CheckDeleteHistoryDataType(ScanHistoryDataType);
        }

        private void ExecuteHistoryQuery()
        {
            LoadBadSectorHistoryData();
        }

        /// <summary>
        /// Orders the shown history by scan time (SortType name).
        /// </summary>
        private void ChangeHistoryDataSort(string sortType)
        {
            if (Enum.TryParse(sortType, out SortType type))
            {
                var sorted = type == SortType.OrderByAsc ? DiskBadSectorScanHistoryDatas.OrderBy(e => e.Time) : DiskBadSectorScanHistoryDatas.OrderByDescending(e => e.Time);
                DiskBadSectorScanHistoryDatas = new ObservableCollection<DiskBadSectorScanHistoryShowDataModel>(sorted.Select(e => { e.Sort_Type = type; return e; }));
                RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Lets the user choose how many records the history keeps, then reads it again.
        /// </summary>
        private void DataHistorySetting()
        {
            int maxCount = SqliteDiskHealthDataBaseManager.Instance.GetRecordData(HealthDataType.BadSectorScanData);
            if (DialogHelper.ShowHistoryDataMaxSaveSettingDialog(maxCount, HealthDataType.BadSectorScanData))
            {
                OpenPerformanceHistoryView();
                ShowDetailHistoryBadSectorInfo(null);
                RaisePropertyChanged(string.Empty);
            }
        }
    }
}
