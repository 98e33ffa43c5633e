/*
 * Drives a disk health test screen and its history list. Commands from the view start, stop or
 * close the test, and JSON messages from the test library are parsed and passed through the
 * dispatcher to update progress, per-stage metrics and chart series on the UI thread. Stage
 * metrics are kept in a dictionary keyed by stage type; it is cleared when a test starts or the
 * state is reset, and read when the charts are built. When the whole run completes, the flags
 * flip, the result tab is shown, sleep is allowed again and history is saved. Saved history
 * records are completed from the live disk list, grouped by disk and mount point, and turned into
 * display models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using WindowsPartitionManager.Behaviors;
using WindowsPartitionManager.Controls;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;
using WindowsPartitionManager.Models.DiskHelathTestModels;
using WindowsPartitionManager.Services.DiskHealthWindowsShowStates;
using WindowsPartitionManager.ViewModels;
using WindowsPartitionManager.Windows;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// 磁盘检测窗口逻辑
    /// </summary>
    public partial class DiskPartHealthTestFucDialogVM : PageVMBase
    {
        #region 全局变量
        /// <summary>
        /// Raised after the close effect finishes, or right away when no test window is showing, so
        /// the owner can remove this view model's window.
        /// </summary>
        public event EventHandler CloseRequested;

        private DiskHealthWindowType m_DiskHealthWinType;
        private bool m_IsExcutingTest;
        private bool m_IsCompletedTest;
        private DiskInfo m_SelectedHealthTestDisk;
        private PartitionInfo m_SelectedHealthTestPartition;
        private DiskHealthTestProgressReceiveInfo m_HealthTestProgressInfo;
        private System.Timers.Timer m_RealtimeRefreshTimer;
        /// <summary>
        /// Live progress samples for each stage type, emptied through ClearRealtimeSamples when a
        /// test starts or the state is reset.
        /// </summary>
        private readonly Dictionary<DiskHealthTestStageType, List<HealthTestRealtimeSample>> m_RealtimeSamples = new Dictionary<DiskHealthTestStageType, List<HealthTestRealtimeSample>>();
        /// <summary>
        /// Latest completed-stage metrics for each stage type. UpdateLatestMetrics fills it,
        /// BuildStageLinePoints and GetLatestStageMetrics read it, and starting or resetting a test
        /// clears it.
        /// </summary>
        private readonly Dictionary<DiskHealthTestStageType, DiskHealthTestStageMetricsInfo> m_StageMetrics = new Dictionary<DiskHealthTestStageType, DiskHealthTestStageMetricsInfo>();
        private DiskHealthTestHistoryModel m_CurrentHistoryModel;
        private DiskHealthTestStageCompletedReceiveInfo m_CurrCompletedStage;
        /// <summary>
        /// Keeps DisableSleepMode and AllowSleepMode paired, so repeated calls to either one make
        /// no extra system call.
        /// </summary>
        private bool m_IsPreventSleepState;
        private ObservableCollection<DiskInfo> m_HealthTestDiskInfoCollection;
        private bool m_IsHealthTestDiskDropDownOpen;
        private double m_HealthTestTemperatureInstabilityPercent;
        private int m_HealthTestPurposeType;
        private int m_HealthTestChartTabIndex;
        private bool m_IsHealthTestStageToastVisible;
        private string m_HealthTestStageToastText;
        private ObservableCollection<ConfigurableChartSeries> m_HealthTestChartSeries;
        private ObservableCollection<ConfigurableChartSegmentDefinition> m_HealthTestChartSegmentDefinitions;
        private ConfigurableChartAxis m_HealthTestChartXAxis;
        private ConfigurableChartAxis m_HealthTestChartLeftAxis;
        private ConfigurableChartAxis m_HealthTestChartRightAxis;
        private ConfigurableChartPopupSettings m_HealthTestChartPopupSettings;
        private ConfigurableChartDerivedOverlaySettings m_HealthTestChartPrimaryOverlaySettings;
        /// <summary>
        /// Highest stage id reported so far. It only moves forward within a run and goes back to 0
        /// on start, reset or a new history show model.
        /// </summary>
        private int m_LatestStageId;
        private List<DiskHealthTestHistoryModel> m_HealthTestHistoryModels;
        private ObservableCollection<DiskHealthTestHistoryShowDataModel> m_DiskHealthTestHistoryDatas;
        private List<DiskHealthTestDiskInfoModel> m_HealthDiskInfoShowDatas;
        private int m_TestHistoryDataType;
        private int m_HistoryTestPurposeType;
        private bool m_IsDeleteAllTestHistory;

        /// <summary>
        /// 当前窗口类型
        /// </summary>
        public DiskHealthWindowType DiskHealthWinType
        {
            // The window type lives in the shared DiskHealthWindowManagerService, so reading it
            // gives the service's current value and setting it asks the service to switch windows.
            // OnWindowChanged raises the change back to the view.
            get { return DiskHealthWindowManagerService.Instance.CurrentWindowType; }
            set { DiskHealthWindowManagerService.Instance.ChangeWindow(value); }
        }

        /// <summary>
        /// 是否扫描磁盘中
        /// </summary>
        public bool IsDiskRefreshing
        {
            get { return m_IsDiskRefreshing; }
            set { SetProperty(ref m_IsDiskRefreshing, value); }
        }

        /// <summary>
        /// Starts true so the view shows a scanning state until OnUpdateDiskInfo delivers the first
        /// disk list. OnWindowHidden sets it back to true.
        /// </summary>
        private bool m_IsDiskRefreshing = true;

        /// <summary>
        /// 退出健康检测命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcuteCloseWindowCommand { get; }
        private void CloseWindowCommand()
        {
            // If the test window was never initialized, its IsShowWindow flag is not used. The
            // health view is then taken as showing whenever the main window's content area is
            // visible.
            var mainWindow = WindowManager.GetMainWindow();
            var window = WindowManager.GetInstance(Windows.WindowIDDefines.DiskHealthTestWindow);
            bool isDiskHealthTestWindow = window.IsShowWindow;
            if (false == window.IsInitialized)
            {
                isDiskHealthTestWindow = mainWindow.ContentMain.IsVisible;
            }

            if (true == isDiskHealthTestWindow)
            {
                // The close effect runs first, and the callback then closes the dialog with a true
                // result and raises CloseRequested. The event therefore fires only after the
                // animation.
                Services.WindowStyleManagerService.SetWindowCloseEffect((dialog) =>
                {
                    if (null != dialog)
                    {
                        dialog.DialogResult = true;
                        dialog.Close();
                    }
                    this.CloseRequested?.Invoke(this, EventArgs.Empty);
                });
            }
            else
            {
                // Nothing is on screen to animate, so the owner is told to close at once.
                this.CloseRequested?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 健康检测磁盘信息集合
        /// </summary>
        public ObservableCollection<DiskInfo> HealthTestDiskInfoCollection
        {
            get { return m_HealthTestDiskInfoCollection; }
            set { SetProperty(ref m_HealthTestDiskInfoCollection, value); }
        }

        /// <summary>
        /// 健康检测下拉框是否打开
        /// </summary>
        public bool IsHealthTestDiskDropDownOpen
        {
            get { return m_IsHealthTestDiskDropDownOpen; }
            set { SetProperty(ref m_IsHealthTestDiskDropDownOpen, value); }
        }

        /// <summary>
        /// 测试执行中
        /// </summary>
        public bool IsExcutingTest
        {
            get { return m_IsExcutingTest; }
            set { SetProperty(ref m_IsExcutingTest, value); }
        }

        /// <summary>
        /// 测试完成
        /// </summary>
        public bool IsCompletedTest
        {
            get { return m_IsCompletedTest; }
            set { SetProperty(ref m_IsCompletedTest, value); }
        }

        /// <summary>
        /// 温度不稳定百分比
        /// </summary>
        public double HealthTestTemperatureInstabilityPercent
        {
            get { return m_HealthTestTemperatureInstabilityPercent; }
            set { SetProperty(ref m_HealthTestTemperatureInstabilityPercent, value); }
        }

        /// <summary>
        /// 当前磁盘测试磁盘
        /// </summary>
        public DiskInfo SelectedHealthTestDisk
        {
            // The getter matches the stored disk by Index against the current collection, so it
            // always returns the collection's own instance. With nothing stored, or no matching
            // Index, it falls back to the first disk. For example, with disks at indexes 0 and 1
            // and a stored disk with index 1, the collection's index-1 object comes back, even if
            // the stored object is a different instance.
            get { return m_HealthTestDiskInfoCollection.FirstOrDefault(d => d.Index == m_SelectedHealthTestDisk?.Index) ?? m_HealthTestDiskInfoCollection.FirstOrDefault(); }
            set
            {
                // The raw value is stored as given. The getter resolves it again each time it is
                // read.
                SetProperty(ref m_SelectedHealthTestDisk, value);
            }
        }

        /// <summary>
        /// 当前磁盘测试分区
        /// </summary>
        public PartitionInfo SelectedHealthTestPartition
        {
            get { return m_SelectedHealthTestPartition; }
            set { SetProperty(ref m_SelectedHealthTestPartition, value); }
        }

        /// <summary>
        /// 健康测试实时进度信息
        /// </summary>
        public DiskHealthTestProgressReceiveInfo HealthTestProgressInfo
        {
            get { return m_HealthTestProgressInfo; }
            set
            {
                SetProperty(ref m_HealthTestProgressInfo, value);
                // The three legend texts are computed properties with no backing fields, so they
                // are raised here to make bindings re-read them after each progress update.
                this.NotifyPropertyChanged(nameof(DiskPartHealthTestFucDialogVM.HealthTestSpeedAbnormalLegendValueText));
                this.NotifyPropertyChanged(nameof(DiskPartHealthTestFucDialogVM.HealthTestSpeedAverageLegendValueText));
                this.NotifyPropertyChanged(nameof(DiskPartHealthTestFucDialogVM.HealthTestSpeedReferenceNormalRangeLegendValueText));
            }
        }

        /// <summary>
        /// 测试目的类型
        /// </summary>
        /// <remarks>0 - 稳定性, 1 - 性能</remarks>
        public int HealthTestPurposeType
        {
            get { return m_HealthTestPurposeType; }
            set { SetProperty(ref m_HealthTestPurposeType, value); }
        }

        // 始终允许进行稳定性测试
        public bool IsHealthTestStabilityPurposeEnabled => true;

        /// <summary>
        /// 健康测试图表切换索引
        /// </summary>
        public int HealthTestChartTabIndex
        {
            get { return m_HealthTestChartTabIndex; }
            set
            {
                SetProperty(ref m_HealthTestChartTabIndex, value);
                // Rebuilds the layout every time the setter runs, whatever SetProperty reports.
                // Setting the index in RefreshUIWhenDiskHealthTestRunCompleted therefore always
                // redraws the panel.
                HealthTestLayoutPanelRebuild();
            }
        }

        /// <summary>
        /// 测试阶段通知浮层显示状态
        /// </summary>
        public bool IsHealthTestStageToastVisible
        {
            get { return m_IsHealthTestStageToastVisible; }
            set { SetProperty(ref m_IsHealthTestStageToastVisible, value); }
        }

        /// <summary>
        /// 测试阶段通知文本
        /// </summary>
        public string HealthTestStageToastText
        {
            get { return m_HealthTestStageToastText; }
            set { SetProperty(ref m_HealthTestStageToastText, value); }
        }

        /// <summary>
        /// 测试图表系列数据
        /// </summary>
        public ObservableCollection<ConfigurableChartSeries> HealthTestChartSeries
        {
            get { return m_HealthTestChartSeries; }
            set { SetProperty(ref m_HealthTestChartSeries, value); }
        }

        /// <summary>
        /// 当前点阵图分段配置
        /// </summary>
        public ObservableCollection<ConfigurableChartSegmentDefinition> HealthTestChartSegmentDefinitions
        {
            get { return m_HealthTestChartSegmentDefinitions; }
            set { SetProperty(ref m_HealthTestChartSegmentDefinitions, value); }
        }

        /// <summary>
        /// X 轴样式配置
        /// </summary>
        public ConfigurableChartAxis HealthTestChartXAxis
        {
            get { return m_HealthTestChartXAxis; }
            set { SetProperty(ref m_HealthTestChartXAxis, value); }
        }

        /// <summary>
        /// 左侧坐标轴样式配置
        /// </summary>
        public ConfigurableChartAxis HealthTestChartLeftAxis
        {
            get { return m_HealthTestChartLeftAxis; }
            set { SetProperty(ref m_HealthTestChartLeftAxis, value); }
        }

        /// <summary>
        /// 右侧坐标轴样式配置
        /// </summary>
        public ConfigurableChartAxis HealthTestChartRightAxis
        {
            get { return m_HealthTestChartRightAxis; }
            set { SetProperty(ref m_HealthTestChartRightAxis, value); }
        }

        /// <summary>
        /// 悬浮提示样式配置
        /// </summary>
        public ConfigurableChartPopupSettings HealthTestChartPopupSettings
        {
            get { return m_HealthTestChartPopupSettings; }
            set { SetProperty(ref m_HealthTestChartPopupSettings, value); }
        }

        /// <summary>
        /// 测试图表主副线叠加样式配置
        /// </summary>
        public ConfigurableChartDerivedOverlaySettings HealthTestChartPrimaryOverlaySettings
        {
            get { return m_HealthTestChartPrimaryOverlaySettings; }
            set { SetProperty(ref m_HealthTestChartPrimaryOverlaySettings, value); }
        }

        /// <summary>
        /// 磁盘实时速度异常 图例的实时值文本
        /// </summary>
        public string HealthTestSpeedAbnormalLegendValueText
        {
            get { return this.GetSpeedAbnormalText(); }
        }

        /// <summary>
        /// 磁盘实时速度平均 图例的实时值文本
        /// </summary>
        public string HealthTestSpeedAverageLegendValueText
        {
            get { return this.GetSpeedAverageText(); }
        }

        /// <summary>
        /// 磁盘实时速度正常范围 图例的实时值文本
        /// </summary>
        public string HealthTestSpeedReferenceNormalRangeLegendValueText
        {
            get { return this.GetSpeedReferenceNormalRangeText(); }
        }

        /// <summary>
        /// 选中测试分区
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<object> ExecuteHealthTestPartitionSelected { get; }

        /// <summary>
        /// 健康检测图表切换命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<TabSelectionChangingEventArgs> ExecuteHealthTestChartTabSelectionChanging { get; }

        /// <summary>
        /// 开始健康检测命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcuteHealthTestRunCommand { get; }

        /// <summary>
        /// 停止测试命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcuteHealthTestStopCommand { get; }

        /// <summary>
        /// 最小化窗口命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcutMiniSizeCommand { get; }

        /// <summary>
        /// 查看历史记录命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcuteGoToTestHistoryViewCommand { get; }
        #endregion

        #region 重载事件
        /// <summary>
        /// 页面加载: the view follows the window type the service is told
        /// </summary>
        protected override void OnPageLoaded()
        {
            // Subscribes while loaded so that window type changes made elsewhere through the
            // service reach the view's DiskHealthWinType binding. OnPageUnLoaded removes the
            // handler again.
            DiskHealthWindowManagerService.Instance.WindowChanged += this.OnWindowChanged;
            base.OnPageLoaded();
        }

        private void OnWindowChanged(object sender, DiskHealthWindowType e) => this.RaisePropertyChanged(nameof(DiskHealthWinType));

        /// <summary>
        /// 页面卸载
        /// </summary>
        protected override void OnPageUnLoaded()
        {
            // The handler is removed before unloading so the singleton service no longer holds
            // this instance. A running test is then stopped through CancelCurrOperate.
            DiskHealthWindowManagerService.Instance.WindowChanged -= this.OnWindowChanged;
            this.CancelCurrOperate();
            base.OnPageUnLoaded();
        }

        /// <summary>
        /// 磁盘信息加载事件
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
            // Takes a new collection copied from the app's disk list, so later changes to
            // App.DiskInfoCollection.Disks do not show up here until the next update.
            this.HealthTestDiskInfoCollection = new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks);
            this.IsDiskRefreshing = false;
        }

        /// <summary>
        /// 退出当前操作
        /// </summary>
        protected override void CancelCurrOperate()
        {
            // Only a running test is stopped. When idle, leaving the page has no effect on the
            // test library.
            if (this.IsExcutingTest)
            {
                this.OnHealthTestStop();
            }
        }
        #endregion

        /// <summary>
        /// 处理分区选择修改
        /// </summary>
        /// <param name="e"></param>
        private void OnSelectPartition(object e)
        {
            try
            {
                if (null != e && e is PartitionInfo info)
                {
                    // The disk that owns the partition is looked up first with the current disk as
                    // context, then through TryGetDierctParentDisk when that gives null.
                    var targetDisk = ResolveDiskForPartition(info, this.SelectedHealthTestDisk) ?? TryGetDierctParentDisk(info);
                    // The selected disk is replaced only when the serial numbers differ, compared
                    // ordinally. Selecting another partition on the same disk leaves the disk
                    // selection, and its change notification, alone.
                    if (null != targetDisk &&
                        !string.Equals(this.SelectedHealthTestDisk?.Serial_number, targetDisk.Serial_number, StringComparison.Ordinal))
                    {
                        SetProperty(ref m_SelectedHealthTestDisk, targetDisk, nameof(DiskPartHealthTestFucDialogVM.SelectedHealthTestDisk));
                    }

                    // The field is written directly and then notified. The partition change is
                    // raised even when the same partition is chosen again.
                    this.m_SelectedHealthTestPartition = info;

                    NotifyPropertyChanged(nameof(DiskPartHealthTestFucDialogVM.SelectedHealthTestPartition));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 禁止休眠
        /// </summary>
        private void DisableSleepMode()
        {
            if (true == m_IsPreventSleepState)
                return;

            m_IsPreventSleepState = true;
            // Win32 SetThreadExecutionState with the continuous flag keeps the requested state
            // until it is called again. Adding the system and display flags stops the machine from
            // sleeping and the screen from turning off while the test runs.
            SetThreadExecutionState(EXECUTION_CONTINUOUS | EXECUTION_SYSTEM | EXECUTION_DISPLAY_REQUIRED);
        }

        /// <summary>
        /// 取消禁止休眠
        /// </summary>
        private void AllowSleepMode()
        {
            if (false == m_IsPreventSleepState)
                return;

            m_IsPreventSleepState = false;
            // Calling with only the continuous flag clears the system and display requirements set
            // by DisableSleepMode, so normal sleep timers apply again.
            SetThreadExecutionState(EXECUTION_CONTINUOUS);
        }

        /// <summary>
        /// 将枚举的测试阶段转换为实际的测试阶段
        /// </summary>
        /// <param name="stageId">测试阶段编号</param>
        /// <returns></returns>
        private DiskHealthTestStageType ConvertToDiskHealthTestStageType(int stageId)
        {
            // Stage ids from the library are offsets from StartupTest. Id 0 maps to StartupTest,
            // and id 3 maps to the enum value three above StartupTest.
            return (DiskHealthTestStageType)(stageId + (int)DiskHealthTestStageType.StartupTest);
        }

        /// <summary>
        /// 获取测速吞吐量
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private double GetThroughputSpeed(DiskHealthTestStageMetricsInfo info)
        {
            // Uses the process throughput when the library supplied it and otherwise the mean
            // speed, then clamps negatives to 0. For example, null throughput with a mean of 120
            // gives 120, and a throughput of -3 gives 0.
            return null == info ? 0 : Math.Max(0, info.ProcessThroughputMBps.GetValueOrDefault(info.Speed_mean_mib_s));
        }

        private double ConvertCurrentSpeedBytesPerSecond(DiskHealthTestStageMetricsInfo info)
        {
            if (null == info)
            {
                return 0;
            }

            // ProcessThroughputMBps and the mean speed are both in MB/s; either is scaled by 1 MB
            // into bytes per second. For example, with 2.5 MB/s the result is 2.5 * 1024 * 1024.
            return info.ProcessThroughputMBps.HasValue
                ? Math.Max(0, info.ProcessThroughputMBps.GetValueOrDefault() * 1024 * 1024)
                : Math.Max(0, info.Speed_mean_mib_s * 1024 * 1024);
        }

        private bool HasRenderableSpeedSample(DiskHealthTestStageMetricsInfo info)
        {
            // A sample counts as renderable when at least one of throughput, mean speed or average
            // access time is above zero. Missing nullable values count as 0, so a sample with only
            // a 0.4 ms access time still counts.
            return null != info &&
                !((info.ProcessThroughputMBps.GetValueOrDefault() <= 0) && (info.Speed_mean_mib_s <= 0) && (info.AverageAccessTimeMs.GetValueOrDefault() <= 0));
        }

        private double GetAverageSpeed(DiskHealthTestStageMetricsInfo info)
        {
            return null == info ? 0 : Math.Max(0, info.Speed_mean_mib_s);
        }

        private string GetSpeedAbnormalText() => LanguageHelper.GetString("SpeedAbnormalLabel");

        private string GetSpeedAverageText() => LanguageHelper.GetString("AverageSpeedLabel");

        private string GetSpeedReferenceNormalRangeText()
        {
            return "-> " + LanguageHelper.GetString("ReferenceRangeLabel");
        }

        private DiskHealthTestStageMetricsInfo GetLatestStageMetrics()
        {
            // GetRenderableStageTypes is a fixed six-item sequence, so this always looks up the
            // entry for stage id 6. The result is null until that stage has reported metrics that
            // pass HasRenderableSpeedSample.
            var latestStage = this.GetRenderableStageTypes().LastOrDefault();
            if (null == latestStage)
            {
                return null;
            }

            if (!this.m_StageMetrics.TryGetValue(latestStage, out var info))
            {
                return null;
            }

            return this.HasRenderableSpeedSample(info) ? info : null;
        }

        private string FormatLatestThroughputText(double valueMBps)
        {
            // The MB/s value is passed through FormatBinaryMegabytesPerSecondValue and then
            // printed with two decimals and an " MB/s" suffix.
            return this.FormatBinaryMegabytesPerSecondValue(valueMBps).ToString("F2") + " MB/s";
        }

        #region 库通知页面事件
        /// <summary>
        /// 处理库返回测试实时进度事件
        /// </summary>
        private void OnDiskHealthTestProgress(BaseLibCommunicationInfo<string> e)
        {
            try
            {
                // The library sends JSON text in e.Data. A message that fails to deserialize or to
                // process is dropped, and the UI keeps its previous state.
                this.RefreshUIWhenDiskHealthTestRunProgress(JsonConvert.DeserializeObject<DiskHealthTestProgressReceiveInfo>(e.Data));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 处理库返回当前阶段测试实时信息事件
        /// </summary>
        private void OnDiskHealthTestStageCompleted(BaseLibCommunicationInfo<string> e)
        {
            try
            {
                // Same handling as progress messages: deserialize, hand off to the UI refresh, and
                // drop the message silently on any exception.
                this.RefreshUIWhenDiskHealthTestRunStageCompleted(JsonConvert.DeserializeObject<DiskHealthTestStageCompletedReceiveInfo>(e.Data));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 处理库返回整体测试实时信息事件
        /// </summary>
        private void OnDiskHealthTestRunCompleted(BaseLibCommunicationInfo<string> e)
        {
            try
            {
                // The overview payload is parsed only to trigger completion handling.
                // RefreshUIWhenDiskHealthTestRunCompleted does not read its fields.
                this.RefreshUIWhenDiskHealthTestRunCompleted(JsonConvert.DeserializeObject<DiskHealthTestOverviewInfo>(e.Data));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 检测注册窗口
        /// </summary>
        /// <returns>true - 成功, false - 不成功</returns>
        private bool ShowDiskHealthRegisterDialog(string registerSource)
        {
            // Uses the shared RegisterDialog instance. The source, selected type, activate view,
            // caption and window name are all set before it is shown.
            var registerDialog = Dialogs.RegisterDialog.Instance;
            registerDialog.ViewModel.RegistrerSource = registerSource;
            registerDialog.ViewModel.SelectFirstRegisterType();
            registerDialog.ViewModel.ShowActivateView();
            registerDialog.ViewModel.Caption = LanguageHelper.GetString("PleaseBuyRegisterCode");
            registerDialog.ViewModel.RegisterWindowName = LanguageHelper.GetString("DiskHealthTestWindow");
            registerDialog.ShowActivateWindow();
            // After ShowActivateWindow returns, the caption and window name are switched to the
            // report strings, so the next user of the shared instance sees those.
            registerDialog.ViewModel.Caption = LanguageHelper.GetString("DiskReport");
            registerDialog.ViewModel.RegisterWindowName = LanguageHelper.GetString("DiskReport");

            return registerDialog.IsSuccessForBugFix();
        }

        /// <summary>
        /// 当测试执行中通知UI
        /// </summary>
        /// <param name="info"></param>
        private void RefreshUIWhenDiskHealthTestRunProgress(DiskHealthTestProgressReceiveInfo info)
        {
            // Library callbacks arrive off the UI thread, so the bound properties and sample lists
            // are changed only inside the dispatcher. When App.Current is null the update is
            // dropped.
            App.Current?.Dispatcher.InvokeAsync(() =>
            {
                this.HealthTestProgressInfo = info;
                this.AddRealtimeSample(info);
            });
        }

        /// <summary>
        /// 当测试某一阶段完成时通知UI
        /// </summary>
        /// <param name="info"></param>
        private void RefreshUIWhenDiskHealthTestRunStageCompleted(DiskHealthTestStageCompletedReceiveInfo info)
        {
            // The payload is captured in a local before the async dispatcher call, and that local
            // is used inside the lambda.
            var currStepInfo = info;
            App.Current?.Dispatcher.InvokeAsync(() =>
            {
                this.UpdateLatestMetrics(currStepInfo);

                // After the metrics are stored, only the ReadWriteTest stage series is refreshed,
                // whichever stage just completed.
                this.UpdateStageSeriesData(DiskHealthTestStageType.ReadWriteTest);
            });
        }

        /// <summary>
        /// 测试总体完成时刷新UI
        /// </summary>
        /// <param name="info"></param>
        private void RefreshUIWhenDiskHealthTestRunCompleted(DiskHealthTestOverviewInfo info)
        {
            App.Current?.Dispatcher.InvokeAsync(() =>
            {
                // The order matters. The flags change first so command states update, then the
                // command bar is released, then the result tab is shown, which triggers a layout
                // rebuild. Sleep is allowed again before the history is saved.
                this.IsCompletedTest = true;
                this.IsExcutingTest = false;
                this.ReleaseWindowCommandBar();
                this.HealthTestChartTabIndex = 2;
                this.AllowSleepMode();
                this.SavedHistoryToJson();
            });
        }

        /// <summary>
        /// 生成文件报告名
        /// </summary>
        /// <param name="info"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private string CreateReportName(DiskInfo info, PartitionInfo o)
        {
            // Builds the name from the localized report label, the disk serial directly followed
            // by its index and mount point, and a 14-digit local timestamp. For example, serial
            // "S1", index 0 and mount "C:" give the label, "-S10C:-", and then the timestamp.
            return LanguageHelper.GetString("DiskReport") + "-" + info.Serial_number + info.Index + o.Mount_point + "-" + DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// 测试某一阶段完成时刷新数据
        /// </summary>
        /// <param name="info"></param>
        private void UpdateLatestMetrics(DiskHealthTestStageCompletedReceiveInfo info)
        {
            // The metrics for a stage overwrite any earlier entry for the same stage type, so a
            // repeated message for a stage keeps only the newest data.
            this.m_StageMetrics[ConvertToDiskHealthTestStageType(info.StageId)] = info.Data;

            // Only a higher stage id advances the current stage. A late message for an earlier
            // stage still updates m_StageMetrics but leaves m_CurrCompletedStage unchanged. For
            // example, after stage 4, a message for stage 2 does not move m_LatestStageId back.
            if (info.StageId > this.m_LatestStageId)
            {
                this.m_LatestStageId = info.StageId;
                this.m_CurrCompletedStage = info;
                this.IsHealthDataSourceDataAvilable = true;
            }
        }

        /// <summary>
        /// 创建保存列
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private DiskHealthTestHistoryDataModel CreateDataHealthTestHistoryDataModel(DiskHealthTestStageCompletedReceiveInfo info)
        {
            // Missing access time and IOPS values are saved as 0. Speeds are copied from the stage
            // data unchanged.
            return new DiskHealthTestHistoryDataModel()
            {
                Step = info.StageId,
                Type = DiskHealthChartDataType.Speed,
                AverageSpeed = info.Data.Speed_mean_mib_s,
                MaxSpeed = info.Data.Speed_max_mib_s,
                MinSpeed = info.Data.Speed_min_mib_s,
                AccessTime = info.Data.AverageAccessTimeMs.GetValueOrDefault(),
                IOPS = info.Data.AverageIops.GetValueOrDefault()
            };
        }

        /// <summary>
        /// 根据当前磁盘信息补全迁移后的历史记录
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private DiskHealthTestHistoryModel ConvertHealthTestHistoryStrToModelData(DiskHealthTestHistoryModel item)
        {
            // Only migrated records are filled in from the live disk list. Any other record is
            // returned unchanged.
            if (true == item.IsMigrated)
            {
                // Prefers the view's own disk list and falls back to a fresh copy of the app's
                // disks when that list is empty.
                var diskInfoCollection = this.m_HealthTestDiskInfoCollection.Any() ? this.m_HealthTestDiskInfoCollection : new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks);
                // IndexOnPhysical is turned into text and parsed back as an int to compare with
                // DiskInfo.Index. A value that is not numeric makes int.Parse throw.
                var diskInfo = diskInfoCollection.Where(o => o.Index == int.Parse(item.IndexOnPhysical.ToString())).FirstOrDefault();
                if (null != diskInfo)
                {
                    // The app's instance for the same index is preferred, so ParentDisk points at
                    // the object that the rest of the app updates.
                    var localDiskInfo = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Index == diskInfo.Index);
                    if (null == localDiskInfo)
                    {
                        localDiskInfo = diskInfo;
                    }

                    item.ParentDisk = localDiskInfo;
                    item.DiskModelName = localDiskInfo.Product_name;
                    // CreateSelectedDiskInfoModel takes the serial the same way, so grouping keys
                    // match between the two.
                    item.SerialNumber = localDiskInfo.Serial_number;
                    item.DiskInterface = localDiskInfo.Bus_type;
                    item.DiskMediaType = localDiskInfo.Disk_type;
                    item.Total_Size = localDiskInfo.Total_size;
                    item.DiskHealthStatus = localDiskInfo.DiskSmartInfo?.Status ?? 0;

                    // The partition is first matched by mount point, ignoring case. If none
                    // matches and the stored mount point parses as a number, it is treated as a
                    // partition index. For example, Mount_point "2" with no partition mounted as
                    // "2" falls back to the partition whose Index is 2.
                    var partitionInfo = localDiskInfo.Partitions.Where(o => StringComparer.OrdinalIgnoreCase.Equals(o.Mount_point, item.Mount_point)).FirstOrDefault();
                    if (null == partitionInfo && int.TryParse(Convert.ToString(item.Mount_point), out int partitionIndex))
                    {
                        partitionInfo = localDiskInfo.Partitions.Where(o => o.Index == partitionIndex).FirstOrDefault();
                    }

                    if (null != partitionInfo)
                    {
                        item.FileSystem = partitionInfo.System_type.ToString();
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// 开始测试时的磁盘UI通知
        /// </summary>
        private void OnHealthTestStarting()
        {
            // OnHealthTestStarting resets the same state as ResetHealthTestState and also blocks
            // sleep, so the two must be kept in step when new per-run state is added.
            this.m_LatestStageId = 0;

            this.ClearRealtimeSamples();
            this.ClearStageSeriesData();

            this.m_StageMetrics.Clear();

            this.m_CurrCompletedStage = null;
            this.IsHealthTestStageToastVisible = false;
            this.HealthTestStageToastText = string.Empty;

            this.HealthTestTemperatureInstabilityPercent = 0.0;

            this.ProgressPercent = 0;

            // Sleep is blocked last, after the counters and samples are cleared. AllowSleepMode
            // undoes it when the run completes.
            this.DisableSleepMode();
        }

        /// <summary>
        /// 重置测试状态
        /// </summary>
        private void ResetHealthTestState()
        {
            this.m_LatestStageId = 0;
            this.ClearRealtimeSamples();
            this.ClearStageSeriesData();
            this.m_StageMetrics.Clear();
            this.m_CurrCompletedStage = null;
            this.IsHealthTestStageToastVisible = false;
            this.HealthTestStageToastText = string.Empty;
            this.HealthTestTemperatureInstabilityPercent = 0.0;
            this.ProgressPercent = 0;
        }
        #endregion

        #region 历史文件操作

        private void CreateNewHealthHistoryShowDataModel()
        {
            this.m_LatestStageId = 0;

            // Only stability purpose (0) hides the stage toast. For performance purpose, the stage
            // id is reset and the toast is left as it is.
            if (true == m_HealthTestPurposeType.Equals(0))
            {
                this.IsHealthTestStageToastVisible = false;
                this.HealthTestStageToastText = string.Empty;
            }
        }

        /// <summary>
        /// 选择历史数据类型
        /// </summary>
        /// <param name="select_index"></param>
        public void CheckDeleteHistoryDataType(int select_index)
        {
            this.TestHistoryDataType = select_index;
        }

        /// <summary>
        /// 加载历史文件
        /// </summary>
        public void LoadHealthHistoryData()
        {
            // Loads with no take limit (-1) and refreshes in full mode (false).
            this.LoadHistoryData(-1);

            this.RefreshHistoryShowDatas(false);
        }

        /// <summary>
        /// 加载历史文件
        /// </summary>
        public void LoadHealthHistoryData(int takeCount)
        {
            this.LoadHistoryData(takeCount);

            // A count of 6 or fewer selects the compact refresh. For example, 6 gives true and 10
            // gives false. Passing -1 here also gives true, unlike the parameterless overload,
            // which passes false.
            this.RefreshHistoryShowDatas(takeCount <= 6);
        }

        private DiskHealthTestDiskInfoModel CreateSelectedDiskInfoModel()
        {
            // The candidate list only ever holds the selected disk. The filter therefore checks
            // that this disk has a partition with the selected partition's index, and leaves
            // diskInfo null otherwise.
            var allDiskInfoList = (new[] { this.SelectedHealthTestDisk }).Cast<DiskInfo>().ToList();
            var diskInfo = allDiskInfoList.Where(p => p.Partitions.Any(o => o.Index.Equals(this.SelectedHealthTestPartition.Index))).FirstOrDefault();
            var partitionInfo = this.SelectedHealthTestPartition;

            DiskHealthTestHistoryModel diskInfoModel = new DiskHealthTestHistoryModel();
            diskInfoModel.DiskModelName = diskInfo.Product_name;
            // The serial is taken the same way as in ConvertHealthTestHistoryStrToModelData, so
            // new and migrated records fall into the same history group.
            diskInfoModel.SerialNumber = diskInfo.Serial_number;
            diskInfoModel.DiskInterface = diskInfo.Bus_type;
            diskInfoModel.DiskMediaType = diskInfo.Disk_type;
            diskInfoModel.Total_Size = diskInfo.Total_size;
            diskInfoModel.DiskHealthStatus = diskInfo.DiskSmartInfo?.Status ?? 0;
            diskInfoModel.FileSystem = partitionInfo.System_type.ToString();
            diskInfoModel.Mount_point = partitionInfo.Mount_point;
            return diskInfoModel;
        }

        /// <summary>
        /// 转换为健康检测详细信息视图模型
        /// </summary>
        /// <param name="models"></param>
        /// <returns></returns>
        private List<DiskHealthTestDiskInfoModel> ConverDiskHealthTestToDiskInfoModel(IEnumerable<DiskHealthTestHistoryModel> models)
        {
            List<DiskHealthTestDiskInfoModel> diskInfoModes = new List<DiskHealthTestDiskInfoModel>();

            if (null != models && models.Any())
            {
                // 1. 过滤不足的数据
                var modelGroups = models
                    .Where(m => null != m.DiskModelName && null != m.Data && m.Data.Count >= 50)
                    .GroupBy(m => new DiskHealthTestDiskInfoGroupModel() { IndexOnPhysical = m.IndexOnPhysical, Model = m.DiskModelName, LabelName = m.SerialNumber })
                    .ToList();

                foreach (var group in modelGroups)
                {
                    var diskInfo = group.Key;

                    // 2. 嵌套分组：基于分区信息进行分组
                    var partitionGroups = group.GroupBy(m => m.Mount_point).ToList();

                    foreach (var partitionGroup in partitionGroups)
                    {
                        // 3. 提取分区总览信息
                        var partitionInfo = partitionGroup.FirstOrDefault();
                        if (null == partitionInfo)
                        {
                            continue;
                        }

                        // 获取适合显示的健康检测总览结果信息
                        var validOverviewInfo = partitionGroup.OrderByDescending(s => s.Test_Time.Ticks).FirstOrDefault(s => s.Data.Count >= 50);
                        if (null == validOverviewInfo)
                        {
                            continue;
                        }

                        var diskInfoDataRecord = new DiskHealthTestDiskInfoModel();

                        // 4. 设置磁盘型号 : 分区ID
                        diskInfoDataRecord.DiskModelPartitionID = diskInfo.Model + " : " + partitionInfo.Mount_point;

                        // 5. 设置磁盘信息
                        var diskInformation = new DiskHealthTestDiskInfoGroupModel()
                        {
                            IndexOnPhysical = validOverviewInfo.IndexOnPhysical,
                            Model = validOverviewInfo.DiskModelName,
                            DiskHealthStatus = validOverviewInfo.DiskHealthStatus,
                            ModelId = validOverviewInfo.ParentDisk?.Index ?? -1,
                            HardwareTemperature = validOverviewInfo.ParentDisk?.DiskSmartInfo?.Tempreture ?? -1
                        };

                        // 6. 设置分区信息
                        var diskPartitionInformation = new DiskHealthTestDiskInfoPartitionModel()
                        {
                            Label = validOverviewInfo.SerialNumber,
                            DriveLetterOrIndexOnDisk = validOverviewInfo.Mount_point,
                            FileSystem = validOverviewInfo.FileSystem.ToString(),
                            Interface = validOverviewInfo.DiskInterface,
                            MediaType = validOverviewInfo.DiskMediaType,
                            Capacity = validOverviewInfo.Total_Size,
                            HealthStatus = validOverviewInfo.DiskHealthStatus
                        };

                        diskInfoDataRecord.DiskInfo = diskInformation;
                        diskInfoDataRecord.PartitionInfo = diskPartitionInformation;

                        // 7. 设置健康检测详细信息
                        var diskHealthTestInformation = new DiskHealthTestInfoModel()
                        {
                            AverageSpeed = validOverviewInfo.AverageSpeed,
                            MaxSpeed = validOverviewInfo.MaxSpeed,
                            MinSpeed = validOverviewInfo.MinSpeed,
                            Progress = validOverviewInfo.Data[validOverviewInfo.Data.Count - 1].Overall_progress * 100.0,
                            ExecuteTime = (DateTime.Now - validOverviewInfo.Test_Time) > TimeSpan.FromMinutes(10) ? validOverviewInfo.Test_Time.ToString("MM/dd HH:mm") : validOverviewInfo.Test_Time.ToString("yyyy/MM/dd HH:mm")
                        };

                        // Bar values come from CalSuitableSpeedValue applied to the speeds just
                        // set, so the speeds have to be assigned before this line.
                        diskHealthTestInformation.AverageSpeedBar = CalSuitableSpeedValue(diskHealthTestInformation.AverageSpeed);
                        diskHealthTestInformation.MaxSpeedBar = CalSuitableSpeedValue(diskHealthTestInformation.MaxSpeed);

                        // 8. 添加到集合
                        diskInfoDataRecord.TestInfo = diskHealthTestInformation;

                        diskInfoModes.Add(diskInfoDataRecord);
                    }
                }
            }

            return diskInfoModes;
        }
        #endregion

        public DiskPartHealthTestFucDialogVM()
        {
            // 退出磁盘检测命令
            this.ExcuteCloseWindowCommand = new TS.MvvmLight.Command.DelegateCommand(() => this.CloseWindowCommand());
            this.ExecuteHealthTestPartitionSelected = new TS.MvvmLight.Command.DelegateCommand<object>(OnSelectPartition, CanSelectPartition);
            this.ExecuteHealthTestChartTabSelectionChanging = new TS.MvvmLight.Command.DelegateCommand<TabSelectionChangingEventArgs>(OnHealthTestChartTabSelectionChanging);
            this.ExcuteHealthTestRunCommand = new TS.MvvmLight.Command.DelegateCommand(OnHealthTestRun, CanHealthTestRun);
            this.ExcuteHealthTestStopCommand = new TS.MvvmLight.Command.DelegateCommand(OnHealthTestStop);
            this.ExcutMiniSizeCommand = new TS.MvvmLight.Command.DelegateCommand(OnMiniSize);
            this.ExcuteGoToTestHistoryViewCommand = new TS.MvvmLight.Command.DelegateCommand(OnGoToTestHistoryView);
            // 历史记录与图表命令
            this.ExcuteBackDiskTestPageCommand = new TS.MvvmLight.Command.DelegateCommand(OnBackDiskTestPage);
            // Both the back and the go-to test page commands run OnBackDiskTestPage.
            this.ExcuteGotoDiskTestPageCommand = new TS.MvvmLight.Command.DelegateCommand(OnBackDiskTestPage);
            this.ExcuteHistoryDataDeleteAllCommand = new TS.MvvmLight.Command.DelegateCommand(OnHistoryDataDeleteAll);
            this.ExcuteDataHistorySettingCommand = new TS.MvvmLight.Command.DelegateCommand(OnDataHistorySetting);
            this.ExcuteChangeHistoryDataShowCommand = new TS.MvvmLight.Command.DelegateCommand<string>(OnChangeHistoryDataShow);
            this.ExcuteChangeHistoryDataSortCommand = new TS.MvvmLight.Command.DelegateCommand<string>(OnChangeHistoryDataSort);
            // The show/hide commands share OnShowHideLineChart and differ only in the line types
            // passed. Stability toggles one line, and temperature toggles the average and maximum
            // lines together.
            this.ExcuteShowHideStabilityLineCharCommand = new TS.MvvmLight.Command.DelegateCommand<string>(id => OnShowHideLineChart(id, LineChartType.Tem_Stability));
            this.ExcuteShowHideTemperatureLineCharCommand = new TS.MvvmLight.Command.DelegateCommand<string>(id => OnShowHideLineChart(id, LineChartType.Tem_Average, LineChartType.Tem_Max));
            this.ExecuteLineCharTabSelectionChanged = new TS.MvvmLight.Command.DelegateCommand<string>(OnLineCharTabSelectionChanged);
            this.ExcuteDeleteHealthHistoryDataCommand = new TS.MvvmLight.Command.DelegateCommand<object>(OnDeleteHealthHistoryData);

            // Runs after every command property is assigned, so setup code can already read the
            // commands.
            this.InitHealthTest();
        }

        /// <summary>
        /// 处理窗体消失(禁用)
        /// </summary>
        private void OnWindowHidden()
        {
            // 每次用户关闭磁盘检测后
            // 保证磁盘只更新一次
            this.IsDiskRefreshing = true;
        }

        /// <summary>
        /// 处理窗体状态信息(状态机处理)
        /// </summary>
        /// <param name="e"></param>
        private void OnWindowsShowTypeMessage(MsgType e)
        {
            // The window type state machine lives in the shared service. This handler only
            // forwards the message, and the property change comes back through OnWindowChanged.
            DiskHealthWindowManagerService.Instance.HandleWindowsShowTypeMessage(e);
        }

        private void OnWindowStateMessage(MsgType e)
        {
        }

        /// <summary>
        /// 健康检测历史展示数据
        /// </summary>
        public ObservableCollection<DiskHealthTestHistoryShowDataModel> DiskHealthTestHistoryDatas
        {
            get { return m_DiskHealthTestHistoryDatas; }
            set { SetProperty(ref m_DiskHealthTestHistoryDatas, value); }
        }

        public List<DiskHealthTestDiskInfoModel> HealthDiskInfoShowDatas
        {
            get { return m_HealthDiskInfoShowDatas; }
            set { SetProperty(ref m_HealthDiskInfoShowDatas, value); }
        }

        /// <summary>
        /// 历史数据类型
        /// </summary>
        public int TestHistoryDataType
        {
            get { return m_TestHistoryDataType; }
            set { SetProperty(ref m_TestHistoryDataType, value); }
        }

        /// <summary>
        /// 历史数据测试目的
        /// </summary>
        public int HistoryTestPurposeType
        {
            get { return m_HistoryTestPurposeType; }
            set { SetProperty(ref m_HistoryTestPurposeType, value); }
        }

        /// <summary>
        /// 磁盘检测是否删除所有历史
        /// </summary>
        public bool IsDeleteAllTestHistory
        {
            get { return m_IsDeleteAllTestHistory; }
            set { SetProperty(ref m_IsDeleteAllTestHistory, value); }
        }

        /// <summary>
        /// 返回检测窗口
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcuteBackDiskTestPageCommand { get; }

        /// <summary>
        /// 返回检测命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcuteGotoDiskTestPageCommand { get; }

        /// <summary>
        /// 删除所有检测命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcuteHistoryDataDeleteAllCommand { get; }

        /// <summary>
        /// 显示所有检测命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExcuteDataHistorySettingCommand { get; }

        /// <summary>
        /// 切换文件命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<string> ExcuteChangeHistoryDataShowCommand { get; }

        /// <summary>
        /// 切换排序命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<string> ExcuteChangeHistoryDataSortCommand { get; }

        /// <summary>
        /// 显示隐藏稳定性点线图命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<string> ExcuteShowHideStabilityLineCharCommand { get; }

        /// <summary>
        /// 显示隐藏温度点线图命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<string> ExcuteShowHideTemperatureLineCharCommand { get; }

        /// <summary>
        /// 切换详情标签
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<string> ExecuteLineCharTabSelectionChanged { get; }

        /// <summary>
        /// 删除指定健康检测历史数据
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<object> ExcuteDeleteHealthHistoryDataCommand { get; }

        #region 图表展示逻辑
        /// <summary>
        /// 点线图数据生成器
        /// </summary>
        /// <param name="stage"></param>
        /// <returns></returns>
        private List<ConfigurableChartPoint> BuildStageLinePoints(DiskHealthTestStageType stage)
        {
            // 依据记录的精确点来生成
            var stageMetrics = this.m_StageMetrics.ContainsKey(stage) ? this.m_StageMetrics[stage] : null;
            // 原始图表数据点
            var sources = this.m_HealthTestChartSeries[0].Points.Cast<ConfigurableChartPoint>().ToList();
            var points = new List<ConfigurableChartPoint>();

            // With no metrics for the stage, or an empty processed curve, an empty list is
            // returned.
            if (null != stageMetrics && null != stageMetrics.ProcessedSpeedCurve && stageMetrics.ProcessedSpeedCurve.Count > 0)
            {
                // 使用处理后的速度数据生成点线图
                for (int i = 0; i < stageMetrics.ProcessedSpeedCurve.Count; i++)
                {
                    var curvePoint = stageMetrics.ProcessedSpeedCurve[i];
                    // X is the progress within the stage, Y is the speed, and SecondaryValue
                    // carries the access time for the second axis.
                    var chartPoint = new ConfigurableChartPoint() { X = curvePoint.StageProgress, Y = curvePoint.Speed, SecondaryValue = curvePoint.AverageAccessTimeMs };

                    // The modulo repeats the source styles in order when the curve is longer. For
                    // example, 5 curve points over 3 source points use styles 0, 1, 2, 0, 1.
                    var point = sources[i % sources.Count];

                    chartPoint.MarkerFill = point.MarkerFill;
                    chartPoint.MarkerStroke = point.MarkerStroke;
                    // Every new point shares the popup lines of the last source point.
                    chartPoint.PopupLines = sources[sources.Count - 1].PopupLines;

                    points.Add(chartPoint);
                }
            }

            return points;
        }

        /// <summary>
        /// 点线图分段生成器
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<ConfigurableChartSegmentDefinition> BuildStageSegmentDefinitions(List<ConfigurableChartPoint> sources)
        {
            return new ObservableCollection<ConfigurableChartSegmentDefinition>()
            {
                new ConfigurableChartSegmentDefinition()
                {
                    // Each segment's reference range is the min and max over the points given. Min
                    // and Max need a non-empty list, so callers must pass at least one point.
                    Key = nameof(ConfigurableChartPoint.Y),
                    ReferenceMinimum = sources.Min(s => s.Y), ReferenceMaximum = sources.Max(s => s.Y),
                    Label = LanguageHelper.GetString("SpeedAvREgendLabel"),
                },
                new ConfigurableChartSegmentDefinition()
                {
                    Key = nameof(ConfigurableChartPoint.SecondaryValue),
                    SecondaryReferenceMinimum = sources.Min(s => s.SecondaryValue), SecondaryReferenceMaximum = sources.Max(s => s.SecondaryValue),
                    Label = LanguageHelper.GetString("AccessTimeAvSpeedLegend"),
                }
            };
        }

        /// <summary>
        /// 创建一个老化稳定性点线图
        /// </summary>
        /// <param name="sources"></param>
        /// <returns></returns>
        private ConfigurableChartSeries CreateStabilityLineSeries(List<ConfigurableChartPoint> sources)
        {
            // The series is titled with the localized stability line name and drawn 2.0 thick over
            // the given points.
            var aging_Stability_speed_line = new ConfigurableChartSeries(LanguageHelper.GetString("Aging_Stability_speed_line"), sources)
            {
                Thickness = 2.0
            };
            return aging_Stability_speed_line;
        }

        /// <summary>
        /// 生成实时采样的说明文本
        /// </summary>
        /// <param name="sample"></param>
        /// <param name="stage"></param>
        /// <returns></returns>
        private ObservableCollection<string> BuildSampleValueDescriptions(HealthTestRealtimeSample sample, DiskHealthTestStageType stage)
        {
            var descriptions = new ObservableCollection<string>()
            {
                LanguageHelper.GetString("Speed") + " : " + sample.Speed.ToString("f2") + "MB/s",
                LanguageHelper.GetString("AccessTime") + " : " + (sample.AverageAccessTimeMs.GetValueOrDefault() / 1_000.0).ToString("f3"),
                LanguageHelper.GetString("CapWinIOPS") + " : " + sample.AverageIops.GetValueOrDefault().ToString(),
                LanguageHelper.GetString("CapWinMinSpeed") + " : " + sample.ApplicationVisibleMinimumSpeed.ToString("f2") + "MB/s",
                LanguageHelper.GetString("CapWinMaxSpeed") + " : " + sample.ApplicationVisibleMaximumSpeed.ToString("f2") + "MB/s"
            };

            return descriptions;
        }

        private IEnumerable<DiskHealthTestStageType> GetRenderableStageTypes()
        {
            // Yields stage ids 1 to 6 as offsets from StartupTest, the same mapping
            // ConvertToDiskHealthTestStageType uses. StartupTest itself, id 0, is never rendered,
            // and the last item is always id 6.
            for (int NumSeq = 1; NumSeq < 7; NumSeq++)
                yield return (DiskHealthTestStageType)(NumSeq + (int)DiskHealthTestStageType.StartupTest);
        }

        private string GetStageDisplayName(DiskHealthTestStageType stage)
        {
            string str;
            switch (stage)
            {
                case DiskHealthTestStageType.StartupTest:
                    str = LanguageHelper.GetString("DiskHealthTestStepStartupTest");
                    break;
                case DiskHealthTestStageType.RandomPressureTest:
                    str = LanguageHelper.GetString("DiskHealthTestStepRandomPressureTest");
                    break;
                case DiskHealthTestStageType.ReadWriteTest:
                    str = LanguageHelper.GetString("DiskHealthTestStep70Read30WriteTest");
                    break;
                case DiskHealthTestStageType.WriteTest:
                    str = LanguageHelper.GetString("DiskHealthTestStepFullWriteTest");
                    break;
                case DiskHealthTestStageType.RetestAfterHardwareCoolingIdle:
                    str = LanguageHelper.GetString("DiskHealthTestStepRetestAfterHardwareCoolingIdle");
                    break;
                case DiskHealthTestStageType.RandomReadWriteTest:
                    str = LanguageHelper.GetString("DiskHealthTestStepRandomReadWriteTest");
                    break;
                // Stage types without a case here get an empty name instead of a missing language
                // key.
                default:
                    str = string.Empty;
                    break;
            }
            return str;
        }
        #endregion
    }
}
