/*
 * Base for pages that show disks and partitions: it tracks the selected disk and partition and
 * routes the page commands to virtual hooks. While the page is loaded it listens to GlobalManager
 * page and operation messages, and unloading removes those handlers and stops the process timer.
 * When an operation reports completion, the page goes back to the main window. StartListenProcess
 * arms a timer that, on elapse, calls CheckProcess once and stops itself. A second timer hides the
 * toast tips when it elapses.
 */
#pragma warning disable 1591
using System.Windows;
using System.Windows.Threading;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using System.Timers;
using System.Threading;
using TS.MvvmLight.Command;

namespace WindowsPartitionManager.ViewModels
{
    public class PageVMBase : VMBase
    {
        private DiskInfo _currentDisk;
        private PartitionInfo _currentPartition;

        private bool _isShowToastTips = true;

        /// <summary>
        /// Fires on a thread-pool thread, so CheckProcess overrides run off the UI thread.
        /// </summary>
        public System.Timers.Timer _timerListenProcess;

        public DelegateCommand ExecutePageLoaded { get; }
        public DelegateCommand ExecutePageUnLoaded { get; }
        public DelegateCommand ExecuteRefreshDisk { get; }
        public DelegateCommand<object> ExecuteDiskSelected { get; }
        public DelegateCommand<object> ExecutePartitionSelected { get; }

        public DiskInfo CurrentDisk
        {
            get { return _currentDisk; }
            set
            {
                _currentDisk = value;
                UpdateProperty(() => CurrentDisk);
            }
        }

        public PartitionInfo CurrentPartition
        {
            get { return _currentPartition; }
            set
            {
                _currentPartition = value;
                UpdateProperty(() => CurrentPartition);
            }
        }

        public bool IsShowToastTips
        {
            get { return _isShowToastTips; }
            set
            {
                _isShowToastTips = value;
                UpdateProperty(() => IsShowToastTips);
            }
        }

        protected virtual void OnPageLoaded()
        {
            // Each load adds one handler per event. Loading twice without an unload makes every
            // message handled twice, so overrides should call base here and in OnPageUnLoaded.
            GlobalManager.OnPageMessageCast += DiskManageMessageCastRecive;
            GlobalManager.OnOperateMessageCast += OperateMessageCastRecive;
        }

        protected virtual void OnUpdateDiskInfo()
        {
        }

        /// <summary>
        /// Called only for operations that report COMPLETED; overrides can stay on the page instead
        /// of going home.
        /// </summary>
        protected virtual void OnBackToMain(OperateType operateType)
        {
            MainWindowVM.Instance?.GoHome();
        }

        protected virtual void OnPageUnLoaded()
        {
            GlobalManager.OnPageMessageCast -= DiskManageMessageCastRecive;
            GlobalManager.OnOperateMessageCast -= OperateMessageCastRecive;
            // Stops a pending countdown so CheckProcess does not run after the page has been left.
            StopListenProcess();
        }

        protected virtual void OnRefreshDisk()
        {
            HardwareHelper.RefreshHardware();
        }

        protected virtual void OnDiskSelected(object obj)
        {
        }

        protected virtual void OnPartitionSelected(object obj)
        {
        }

        /// <summary>
        /// The interval is in milliseconds; the default of 20000 means one check after 20 seconds.
        /// </summary>
        protected virtual void StartListenProcess(int time = 20000)
        {
            _logger.Info("StartListenProcess");
            // Stopping first makes a call during a running countdown restart it from zero with the
            // new interval.
            _timerListenProcess.Stop();
            _timerListenProcess.Interval = time;
            _timerListenProcess.Start();
        }

        protected void StopListenProcess()
        {
            _logger.Info("StopListenProcess");
            _timerListenProcess.Stop();
        }

        protected virtual void CheckProcess()
        {
        }

        protected virtual void CancelCurrOperate()
        {
        }

        protected virtual void ShowToastTips()
        {
        }

        public PageVMBase()
        {
            ExecutePageLoaded = new DelegateCommand(OnPageLoaded);
            ExecutePageUnLoaded = new DelegateCommand(OnPageUnLoaded);
            ExecuteRefreshDisk = new DelegateCommand(OnRefreshDisk);
            ExecuteDiskSelected = new DelegateCommand<object>(OnDiskSelected);
            ExecutePartitionSelected = new DelegateCommand<object>(OnPartitionSelected);
            // AutoReset stays at its default of true, but the elapsed handler stops the timer, so
            // each start gives one check.
            _timerListenProcess = new System.Timers.Timer(20000);
            _timerListenProcess.Elapsed += TimerListenProcess_Elapsed;
            // 15000 ms, so tips are hidden 15 seconds after this timer is started; the field is
            // declared in VMBase.
            _timerShowToast = new System.Timers.Timer(15000);
            _timerShowToast.Elapsed += TimerShowToast_Elapsed;
        }

        /// <summary>
        /// Kept as its number, so the page types load where the WPF assemblies are absent.
        /// </summary>
        private int _backButtonVisibility = (int)Visibility.Visible;

        /// <summary>
        /// Whether the page offers its way back to the main page.
        /// </summary>
        public Visibility BackButtonVisibility
        {
            get { return (Visibility)_backButtonVisibility; }
            set
            {
                _backButtonVisibility = (int)value;
                UpdateProperty(() => BackButtonVisibility);
            }
        }

        /// <summary>
        /// The interface text of the key in the current language.
        /// </summary>
        protected string GetLocalization(string key)
        {
            return TS.Language.LanguageManager.Instance.GetString(key);
        }

        /// <summary>
        /// Leaves the page for the main page.
        /// </summary>
        protected virtual void OnBack()
        {
            MainWindowVM.Instance?.GoHome();
        }

        private void DiskManageMessageCastRecive(MsgType e)
        {
        }

        /// <summary>
        /// A completed operation leads back to the main page and is logged as "&lt;description&gt;
        /// completed."; any other state is only logged.
        /// </summary>
        private void OperateMessageCastRecive(OperateType e)
        {
            if (e.OperateState == OperateEnum.COMPLETED)
            {
                OnBackToMain(e);
                _logger.Info(e.OperateDescription + " completed.");
            }
            else
            {
                _logger.Info(e.OperateDescription);
            }
        }

        private void TimerListenProcess_Elapsed(object sender, ElapsedEventArgs e)
        {
            _logger.Debug("TimerListenProcess_Elapsed");
            CheckProcess();
            // Stopping after the check keeps the auto-resetting timer from calling CheckProcess
            // again.
            StopListenProcess();
        }

        private void TimerShowToast_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on the timer thread, so the property change is raised from there.
            IsShowToastTips = false;
        }
    }
}
#pragma warning restore 1591
