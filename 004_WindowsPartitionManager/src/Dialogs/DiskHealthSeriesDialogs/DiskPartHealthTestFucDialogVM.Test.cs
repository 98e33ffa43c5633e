using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using WindowsPartitionManager.Behaviors;
using WindowsPartitionManager.Controls;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;
using WindowsPartitionManager.Models.DiskHelathTestModels;
using WindowsPartitionManager.Windows;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// The test run over the base library, its charts and its history.
    /// </summary>
    public partial class DiskPartHealthTestFucDialogVM
    {
        private const uint EXECUTION_CONTINUOUS = 0x80000000;
        private const uint EXECUTION_SYSTEM = 0x00000001;
        private const uint EXECUTION_DISPLAY_REQUIRED = 0x00000002;

        private CancellationTokenSource m_TestCancellation;
        private Task m_TestTask;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        private double m_ProgressPercent;
        private bool m_IsHealthDataSourceDataAvilable;

        /// <summary>
        /// 测试总进度(百分比)
        /// </summary>
        public double ProgressPercent
        {
            get { return m_ProgressPercent; }
            set { SetProperty(ref m_ProgressPercent, value); }
        }

        /// <summary>
        /// 已有完成阶段的测试数据
        /// </summary>
        public bool IsHealthDataSourceDataAvilable
        {
            get { return m_IsHealthDataSourceDataAvilable; }
            set { SetProperty(ref m_IsHealthDataSourceDataAvilable, value); }
        }

        private void InitHealthTest()
        {
            SqliteDiskHealthDataBaseManager.Instance.InitializeDatabase();
            this.ClearStageSeriesData();
            this.OnUpdateDiskInfo();
        }

        /// <summary>
        /// The run command follows the selected partition and whether a test runs.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(SelectedHealthTestPartition) || propertyName == nameof(IsExcutingTest))
            {
                this.ReleaseWindowCommandBar();
            }
        }

        #region 测试
        private bool CanSelectPartition(object e) => !this.IsExcutingTest;

        private bool CanHealthTestRun() => null != this.SelectedHealthTestPartition && !this.IsExcutingTest;

        /// <summary>
        /// The disk among the given one's that holds the partition; null when it is not on it.
        /// </summary>
        private DiskInfo ResolveDiskForPartition(PartitionInfo info, DiskInfo disk)
        {
            return true == disk?.Partitions.Contains(info) ? disk : null;
        }

        private DiskInfo TryGetDierctParentDisk(PartitionInfo info)
        {
            return info.OwerDisk ?? this.m_HealthTestDiskInfoCollection.FirstOrDefault(d => d.Partitions.Contains(info));
        }

        /// <summary>
        /// Starts the test of the selected partition in the base library and follows its replies
        /// until it ends.
        /// </summary>
        private void OnHealthTestRun()
        {
            if (!this.CanHealthTestRun())
            {
                return;
            }

            var partition = this.SelectedHealthTestPartition;
            this.OnHealthTestStarting();
            this.CreateNewHealthHistoryShowDataModel();
            this.m_CurrentHistoryModel = (DiskHealthTestHistoryModel)this.CreateSelectedDiskInfoModel();
            this.m_CurrentHistoryModel.IndexOnPhysical = this.SelectedHealthTestDisk.Index;
            this.m_CurrentHistoryModel.ParentDisk = this.SelectedHealthTestDisk;
            this.m_CurrentHistoryModel.TotalBytes = this.SelectedHealthTestDisk.Total_size;
            this.m_CurrentHistoryModel.Data = new List<DiskHealthTestProgressReceiveInfo>();
            this.IsCompletedTest = false;
            this.IsExcutingTest = true;

            string request = new BaseLibCommunicationSendInfo<DiskHealthTestPipeMsgSendInfo>
            {
                Module_id = ModuleIdType.DiskHealthTest,
                Control_cmd = ControlCmdType.StartDiskHealthTest,
                Has_data = true,
                Data = new DiskHealthTestPipeMsgSendInfo
                {
                    Other_op_info = new DiskHealthTestOtherOpInfo
                    {
                        Device = partition.Device_id,
                        Profile = this.HealthTestPurposeType == 0 ? DiskHealthTestProfileType.Stability : DiskHealthTestProfileType.Explosive,
                        Temp_dir_path = partition.Mount_point
                    }
                }
            }.Json;
            var cancellation = this.m_TestCancellation = new CancellationTokenSource();
            this.m_TestTask = Task.Run(() =>
            {
                if (!NamePipeBaseLibrary.Instance.SendMsg(request, this.OnHealthTestReply, cancellation.Token) && !cancellation.IsCancellationRequested)
                {
                    _logger.Error($"StartDiskHealthTest {partition.Device_id}: the base library did not answer");
                    App.Current?.Dispatcher.InvokeAsync(() =>
                    {
                        this.StopHealthTest();
                        DialogHelper.ShowDialog(LanguageHelper.GetString("DiskHealthTestFailed"), LanguageHelper.GetString("OK"));
                    });
                }
            });
        }

        /// <summary>
        /// One reply of the running test: its progress, a completed stage or the end of the run.
        /// The replies go on while the test reports Excuting.
        /// </summary>
        private bool OnHealthTestReply(BaseLibCommunicationInfo<string> e)
        {
            if (e.Status == StatusType.Fault)
            {
                _logger.Error($"DiskHealthTest errcode:{e.Error_code}");
                App.Current?.Dispatcher.InvokeAsync(this.StopHealthTest);
                return false;
            }
            switch ((DiskHealthTestReplyType)e.Data_type)
            {
                case DiskHealthTestReplyType.StageCompleted:
                    this.OnDiskHealthTestStageCompleted(e);
                    break;
                case DiskHealthTestReplyType.RunCompleted:
                    this.OnDiskHealthTestRunCompleted(e);
                    return false;
                default:
                    this.OnDiskHealthTestProgress(e);
                    break;
            }
            return e.Status == StatusType.Excuting;
        }

        /// <summary>
        /// Stops following the running test, then tells the base library to stop it.
        /// </summary>
        private void OnHealthTestStop()
        {
            this.m_TestCancellation?.Cancel();
            var running = this.m_TestTask ?? Task.CompletedTask;
            string request = new BaseLibCommunicationSendInfo<string>
            {
                Module_id = ModuleIdType.DiskHealthTest,
                Control_cmd = ControlCmdType.StopDiskHealthTest
            }.Json;
            running.ContinueWith(t =>
            {
                NamePipeBaseLibrary.Instance.SendMsg(request, out BaseLibCommunicationReceiveInfo result);
                if (result?.Status == StatusType.Fault)
                {
                    _logger.Error($"StopDiskHealthTest errcode:{result.Error_code}");
                }
            });
            this.StopHealthTest();
        }

        private void StopHealthTest()
        {
            this.IsExcutingTest = false;
            this.ResetHealthTestState();
            this.AllowSleepMode();
        }

        private void OnMiniSize()
        {
            var window = WindowManager.GetInstance(WindowIDDefines.DiskHealthTestWindow).Window;
            if (null != window)
            {
                window.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// The run and partition commands are available again once a test has ended.
        /// </summary>
        private void ReleaseWindowCommandBar()
        {
            this.ExcuteHealthTestRunCommand?.RaiseCanExecuteChanged();
            this.ExecuteHealthTestPartitionSelected?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The results tab opens only once a test has completed.
        /// </summary>
        private void OnHealthTestChartTabSelectionChanging(TabSelectionChangingEventArgs e)
        {
            if (null == e)
            {
                return;
            }
            e.Cancel = e.TargetIndex == 2 && !this.IsCompletedTest;
            if (!e.Cancel)
            {
                this.HealthTestChartTabIndex = e.TargetIndex;
            }
        }
        #endregion

        #region 图表
        /// <summary>
        /// The live tab shows the readings of the running stage, the others the curve of the last
        /// completed stage.
        /// </summary>
        private void HealthTestLayoutPanelRebuild()
        {
            var stage = this.m_CurrCompletedStage == null ? (DiskHealthTestStageType?)null : ConvertToDiskHealthTestStageType(this.m_CurrCompletedStage.StageId);
            if (this.HealthTestChartTabIndex == 0 || null == stage)
            {
                this.ClearStageSeriesData();
                var running = this.HealthTestProgressInfo?.Current_stage;
                if (null != running && this.m_RealtimeSamples.TryGetValue(running.Value, out var samples))
                {
                    samples.ForEach(sample => this.m_HealthTestChartSeries[0].Points.Add(new ConfigurableChartPoint { X = sample.StageProgress, Y = sample.Speed }));
                }
                return;
            }
            this.UpdateStageSeriesData(stage.Value);
        }

        /// <summary>
        /// Keeps one reading of the running test and puts it on the live chart.
        /// </summary>
        private void AddRealtimeSample(DiskHealthTestProgressReceiveInfo info)
        {
            if (null == info)
            {
                return;
            }
            var sample = new HealthTestRealtimeSample { Temperature = info.Latest_temp_c, Speed = info.Latest_speed_mib_s, Stage = info.Current_stage, StageProgress = info.Stage_progress };
            if (!this.m_RealtimeSamples.TryGetValue(sample.Stage, out var samples))
            {
                this.m_RealtimeSamples[sample.Stage] = samples = new List<HealthTestRealtimeSample>();
            }
            samples.Add(sample);
            this.m_CurrentHistoryModel?.Data?.Add(info);
            this.ProgressPercent = info.Overall_progress * 100.0;
            if (this.HealthTestChartTabIndex == 0)
            {
                this.m_HealthTestChartSeries[0].Points.Add(new ConfigurableChartPoint { X = sample.StageProgress, Y = sample.Speed });
            }
        }

        private void ClearRealtimeSamples()
        {
            this.m_RealtimeSamples.Clear();
        }

        /// <summary>
        /// An empty live line and no segments.
        /// </summary>
        private void ClearStageSeriesData()
        {
            this.HealthTestChartSeries = new ObservableCollection<ConfigurableChartSeries>()
            {
                this.CreateStabilityLineSeries(new List<ConfigurableChartPoint>())
            };
            this.HealthTestChartSegmentDefinitions = new ObservableCollection<ConfigurableChartSegmentDefinition>();
        }

        /// <summary>
        /// Shows the processed curve of a completed stage, styled like the live readings.
        /// </summary>
        private void UpdateStageSeriesData(DiskHealthTestStageType stage)
        {
            if (this.m_HealthTestChartSeries[0].Points.Count == 0)
            {
                return;
            }
            var points = this.BuildStageLinePoints(stage);
            if (points.Count == 0)
            {
                return;
            }
            this.HealthTestChartSeries = new ObservableCollection<ConfigurableChartSeries>() { this.CreateStabilityLineSeries(points) };
            this.HealthTestChartSegmentDefinitions = this.BuildStageSegmentDefinitions(points);
            this.HealthTestStageToastText = this.GetStageDisplayName(stage) + " " + this.FormatLatestThroughputText(this.GetThroughputSpeed(this.m_StageMetrics[stage]));
            this.IsHealthTestStageToastVisible = true;
        }

        /// <summary>
        /// A speed given in MB (10^6 bytes) a second as MiB (2^20 bytes) a second.
        /// </summary>
        private double FormatBinaryMegabytesPerSecondValue(double valueMBps)
        {
            return valueMBps * 1000 * 1000 / (1024 * 1024);
        }

        /// <summary>
        /// Length of a speed bar from 0 to 100 on a log scale: 1 MB/s is 0, 10 000 MB/s is 100.
        /// </summary>
        private static double CalSuitableSpeedValue(double speed)
        {
            return speed <= 1 ? 0 : Math.Min(100, 25 * Math.Log10(speed));
        }
        #endregion

        #region 历史记录
        /// <summary>
        /// Stores the completed test as a history record and keeps no more records than the
        /// chosen maximum.
        /// </summary>
        private void SavedHistoryToJson()
        {
            var record = this.m_CurrentHistoryModel;
            if (null == record)
            {
                return;
            }
            var stages = this.m_StageMetrics.Values.Where(this.HasRenderableSpeedSample).ToList();
            record.Test_Time = DateTime.Now;
            record.AverageSpeed = stages.Count > 0 ? stages.Average(this.GetAverageSpeed) : 0;
            record.MaxSpeed = stages.Count > 0 ? stages.Max(e => e.Speed_max_mib_s) : 0;
            record.MinSpeed = stages.Count > 0 ? stages.Min(e => e.Speed_min_mib_s) : 0;
            record.Disk_HealthTest_Datas = null == this.m_CurrCompletedStage ? null : this.CreateDataHealthTestHistoryDataModel(this.m_CurrCompletedStage);
            record.HealthXmlJson = JsonConvert.SerializeObject(record);
            SqliteDiskHealthDataBaseManager.Instance.AddHealthHistoryData(record);

            int maxCount = SqliteDiskHealthDataBaseManager.Instance.GetRecordData(HealthDataType.HealthTestData);
            if (maxCount > 0)
            {
                SqliteDiskHealthDataBaseManager.Instance.DeleteHealthHistoryDataOutOfMaxCount(maxCount);
            }
            this.m_CurrentHistoryModel = null;
        }

        /// <summary>
        /// Reads the newest records (all for a negative count) with the test details each one
        /// stored; a record without them is one of an earlier version and gets its disk's details.
        /// </summary>
        private void LoadHistoryData(int takeCount)
        {
            this.m_HealthTestHistoryModels = SqliteDiskHealthDataBaseManager.Instance.GetHealthHistoryData(takeCount)
                .Select(item =>
                {
                    int id = item.ID;
                    if (!string.IsNullOrWhiteSpace(item.HealthXmlJson))
                    {
                        JsonConvert.PopulateObject(item.HealthXmlJson, item);
                    }
                    item.ID = id;
                    item.IsMigrated = null == item.Data;
                    return this.ConvertHealthTestHistoryStrToModelData(item);
                })
                .ToList();
        }

        /// <summary>
        /// Builds the history lists; the compact view shows the records as charts.
        /// </summary>
        private void RefreshHistoryShowDatas(bool isCompact)
        {
            this.HealthDiskInfoShowDatas = this.ConverDiskHealthTestToDiskInfoModel(this.m_HealthTestHistoryModels);
            this.DiskHealthTestHistoryDatas = new ObservableCollection<DiskHealthTestHistoryShowDataModel>(this.m_HealthTestHistoryModels.Select(item => new DiskHealthTestHistoryShowDataModel
            {
                Data_Id = item.ID.ToString(),
                Disk_Name = item.DiskModelName,
                Mount_point = item.Mount_point,
                Total_Size = item.Total_Size,
                Test_Time = item.Test_Time,
                Sort_Type = SortType.OrderByDsc,
                HistoryShow_Type = isCompact ? HistoryShowType.DataLineChart : HistoryShowType.DataTableDetails,
                Disk_HealthTest_Datas = new ObservableCollection<DiskHealthTestHistoryDataModel>(new[] { item.Disk_HealthTest_Datas }.Where(e => null != e)),
                IsHaveHistoryDataShow = null != item.Disk_HealthTest_Datas
            }));
        }

        private void OnGoToTestHistoryView()
        {
            this.LoadHealthHistoryData();
            this.DiskHealthWinType = this.DiskHealthTestHistoryDatas.Any() ? DiskHealthWindowType.DiskHealthTestHistory : DiskHealthWindowType.TestHistoryDataNull;
        }

        private void OnBackDiskTestPage()
        {
            this.DiskHealthWinType = DiskHealthWindowType.DiskHealthTestMain;
        }

        private void OnHistoryDataDeleteAll()
        {
            if (!DialogHelper.ShowDialog(LanguageHelper.GetString("central_html_confirm_msg_1"), LanguageHelper.GetString("OK"), LanguageHelper.GetString("Cancel")))
            {
                return;
            }
            this.IsDeleteAllTestHistory = SqliteDiskHealthDataBaseManager.Instance.DeleteAllHealthHistoryData();
            this.LoadHealthHistoryData();
            this.DiskHealthWinType = DiskHealthWindowType.TestHistoryDataNull;
        }

        private void OnDataHistorySetting()
        {
            int maxCount = SqliteDiskHealthDataBaseManager.Instance.GetRecordData(HealthDataType.HealthTestData);
            if (DialogHelper.ShowHistoryDataMaxSaveSettingDialog(maxCount, HealthDataType.HealthTestData))
            {
                this.LoadHealthHistoryData();
            }
        }

        private void OnChangeHistoryDataShow(string showType)
        {
            if (Enum.TryParse(showType, out HistoryShowType type))
            {
                this.SetOnEachHistory(item => item.HistoryShow_Type = type);
            }
        }

        private void OnChangeHistoryDataSort(string sortType)
        {
            if (Enum.TryParse(sortType, out SortType type) && null != this.DiskHealthTestHistoryDatas)
            {
                var sorted = type == SortType.OrderByAsc ? this.DiskHealthTestHistoryDatas.OrderBy(e => e.Test_Time) : this.DiskHealthTestHistoryDatas.OrderByDescending(e => e.Test_Time);
                this.DiskHealthTestHistoryDatas = new ObservableCollection<DiskHealthTestHistoryShowDataModel>(sorted.Select(e => { e.Sort_Type = type; return e; }));
            }
        }

        /// <summary>
        /// Shows or hides the given lines of the record's chart.
        /// </summary>
        private void OnShowHideLineChart(string dataId, params LineChartType[] lineChartTypes)
        {
            var item = this.DiskHealthTestHistoryDatas?.FirstOrDefault(e => e.Data_Id == dataId);
            foreach (var segment in item?.LineChart_Segment.Where(e => lineChartTypes.Contains(e.LineChart_Type)) ?? Enumerable.Empty<HistoryChartSegmentDataModel>())
            {
                segment.IsShow_LineChart = !segment.IsShow_LineChart;
                segment.IsShow_LineChart_Scale = segment.IsShow_LineChart;
            }
        }

        private void OnLineCharTabSelectionChanged(string tabIndex)
        {
            if (int.TryParse(tabIndex, out int index))
            {
                this.SetOnEachHistory(item => item.LineCharTabIndex = index);
            }
        }

        /// <summary>
        /// Sets the value on every history record, and hands the list anew so the view shows it.
        /// </summary>
        private void SetOnEachHistory(Action<DiskHealthTestHistoryShowDataModel> set)
        {
            if (null != this.DiskHealthTestHistoryDatas)
            {
                foreach (var item in this.DiskHealthTestHistoryDatas)
                {
                    set(item);
                }
                this.DiskHealthTestHistoryDatas = new ObservableCollection<DiskHealthTestHistoryShowDataModel>(this.DiskHealthTestHistoryDatas);
            }
        }

        private void OnDeleteHealthHistoryData(object e)
        {
            if (int.TryParse(Convert.ToString(e), out int id) && SqliteDiskHealthDataBaseManager.Instance.DeleteHealthHistoryDataById(id))
            {
                this.LoadHealthHistoryData();
                if (!this.DiskHealthTestHistoryDatas.Any())
                {
                    this.DiskHealthWinType = DiskHealthWindowType.TestHistoryDataNull;
                }
            }
        }
        #endregion
    }
}
