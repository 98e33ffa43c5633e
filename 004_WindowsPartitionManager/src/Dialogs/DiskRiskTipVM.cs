/*
 * Backs the disk risk tip dialog: the constructor wires each command to a handler chosen by login
 * and registration state, and every handler ends in CloseWithArg. CloseWithArg records the chosen
 * tip type in ViewType, sets DialogResult to false and raises CloseRequested so the window closes
 * itself. The window calls OnClosingAsync and OnClosedAsync from its Closing and Closed events, so
 * a close that skips the commands still leaves ViewType as None. DialogResult is false on every
 * close path, so ViewType is what carries the choice.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WindowsPartitionManager.ViewModels;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Helper;
using System.Collections.ObjectModel;
using System.Windows;
using WindowsPartitionManager.LangResources;
using TS.Common;

namespace WindowsPartitionManager.Dialogs
{
    public class DiskRiskTipVM : PageVMBase
    {
        public event EventHandler CloseRequested;

        public DelegateCommand ExecuteMigrateOS { get; }
        public DelegateCommand ExecuteDiskToClone { get; }
        public DelegateCommand ExecuteDiskHealthyDetail { get; }
        public DelegateCommand ExecuteOverLimitDiskDetail { get; }
        public DelegateCommand ExecuteOverLimitNext { get; }
        public DelegateCommand ExecuteClose { get; }
        public DelegateCommand ExecuteOverLimitDiskOClose { get; }

        public ICommand CloseCommand { get; }

        public ICommand ExitCommand { get; }

        public ErrorCode FailResult { get; set; } = ErrorCode.None;

        public WindowsVersionType WindowsVersion { get; set; } = WindowsVersionType.Win10;

        public bool IsCheckNotRemind { get; set; } = true;
        public string MountPoint { get; }

        public string LimitPoint { get; }

        public string Points { get; }

        public double SystemCaipacy { get; }


        public double SystemUser { get; }

        /// <summary>
        /// The window sets SourceDisk after construction; DeviceTitle, CanExecuteAction and the
        /// trial check all read it.
        /// </summary>
        public DiskInfo SourceDisk { get; set; } = null;
        public DiskInfo TargetDisk { get; set; } = null;

        public DiskRiskTipViewType ViewType { get; set; } = DiskRiskTipViewType.None;
        /// <summary>
        /// Starts true, but CloseWithArg and OnClosingAsync both set it to false, so the value the
        /// window copies is false in every case.
        /// </summary>
        public bool DialogResult { get; set; } = true;

        public ObservableCollection<DiskInfo> DiskInfoCollection { get; set; } = null;

        public string Title { get; } = string.Empty;
        /// <summary>
        /// The device number is shown one-based, so an Index of 0 displays as 1.
        /// </summary>
        public string DeviceTitle => SourceDisk == null ? string.Empty : $"({LangResource.DeviceMain}:{SourceDisk.Index + 1})";
        /// <summary>
        /// There are three wirings. When logged in, each command gets its plain handler. When not
        /// logged in but AuthHasBind is true, migrate and clone are gated on CanExecuteAction.
        /// Otherwise migrate and over-limit-next use the trial handlers. The close commands close
        /// with None in all three.
        /// </summary>
        public DiskRiskTipVM()
        {
            Title = LangResource.DlgTitleMigrateSystem;

            if (LoginHelper.IsLogin)
            {
                ExecuteMigrateOS = new DelegateCommand(HandleMigrateOS);
                ExecuteDiskToClone = new DelegateCommand(HandleDiskToClone);
                ExecuteDiskHealthyDetail = new DelegateCommand(HandleDiskHealthyDetail);
                ExecuteOverLimitDiskDetail = new DelegateCommand(HandleOverLimitDiskDetail);
                ExecuteOverLimitNext = new DelegateCommand(HandleOverLimitNext);
                ExecuteClose = new DelegateCommand(HandleClose);
                ExecuteOverLimitDiskOClose = new DelegateCommand(HandleClose);
                ExitCommand = new RelayCommand(HandleClose);
                CloseCommand = new RelayCommand(HandleClose);
            }
            else
            {
                RegHelper reg = new RegHelper(IntPtr.Zero);
                if (reg.AuthHasBind())
                {
                    // Only in this branch do migrate and clone depend on CanExecuteAction, so a
                    // null SourceDisk disables them.
                    ExecuteMigrateOS = new DelegateCommand(HandleMigrateOS, CanExecuteAction);
                    ExecuteDiskToClone = new DelegateCommand(HandleDiskToClone, CanExecuteAction);
                    ExecuteDiskHealthyDetail = new DelegateCommand(HandleDiskHealthyDetail);
                    ExecuteOverLimitDiskDetail = new DelegateCommand(HandleOverLimitDiskDetail);
                    ExecuteOverLimitNext = new DelegateCommand(HandleOverLimitNext);
                    ExecuteClose = new DelegateCommand(HandleClose);
                    ExecuteOverLimitDiskOClose = new DelegateCommand(HandleClose);
                    ExitCommand = new RelayCommand(HandleClose);
                    CloseCommand = new RelayCommand(HandleClose);
                }
                else
                {
                    ExecuteMigrateOS = new DelegateCommand(HandleMigrateOStrial);

                    ExecuteDiskToClone = new DelegateCommand(HandleDiskToClone);
                    ExecuteDiskHealthyDetail = new DelegateCommand(HandleDiskHealthyDetail);
                    ExecuteOverLimitDiskDetail = new DelegateCommand(HandleOverLimitDiskDetail);
                    ExecuteOverLimitNext = new DelegateCommand(HandleOverLimitNextTrialOk);
                    ExecuteClose = new DelegateCommand(HandleClose);
                    ExecuteOverLimitDiskOClose = new DelegateCommand(HandleClose);
                    ExitCommand = new RelayCommand(HandleClose);
                    CloseCommand = new RelayCommand(HandleClose);
                }
            }

        }

        /// <summary>
        /// Gives the same tip type as HandleOverLimitNext; only the trial wiring reaches this one.
        /// </summary>
        private void HandleOverLimitNextTrialOk()
        {
            CloseWithArg(DiskRiskTipViewType.OverLimitNext);
        }

        private void HandleOverLimitDiskOClose()
        {
            CloseWithArg(DiskRiskTipViewType.OverLimitDiskOk);
        }

        private void HandleOverLimitNext()
        {
            CloseWithArg(DiskRiskTipViewType.OverLimitNext);
        }

        private void HandleOverLimitDiskDetail()
        {
            CloseWithArg(DiskRiskTipViewType.OverLimitDisk);
        }

        private void HandleDiskHealthyDetail()
        {
            CloseWithArg(DiskRiskTipViewType.DiskHealthy);
        }

        private void HandleDiskToClone()
        {
            CloseWithArg(DiskRiskTipViewType.DiskToClone);
        }

        private void HandleClose()
        {
            CloseWithArg(DiskRiskTipViewType.None);
        }

        private void HandleMigrateOS()
        {
            // Reports the click to both timer helpers before closing; the trial handler repeats
            // this when the source is under its limits.
            DispatcherTimerHelper.InvokeArchive.UIClicked();
            DispatcherTimerHelper.TrackingSpaceOperation.UIClicked();
            CloseWithArg(DiskRiskTipViewType.MigrateOS);
        }

        private void HandleMigrateOStrial()
        {
            // Any one condition is enough. For example, a source with 3 partitions gives 3 + 1 = 4
            // and enters this branch, and Index 30, shown as device 31, also enters.
            if ((SourceDisk.Partitions.Count + 1) >= 4 || SourceDisk.PartitionMbrCount >= 4 || SourceDisk.Index + 1 >= 31)
            {
                // Reads TargetDisk, so the caller must set it before this command runs; a target
                // at or under MAX_MBR_DISK_SIZE_2TB gives IsOk, a larger one MoreNumberIsOk.
                if (TargetDisk.Total_size <= GlobalConst.MAX_MBR_DISK_SIZE_2TB)
                    CloseWithArg(DiskRiskTipViewType.IsOk);
                else
                    CloseWithArg(DiskRiskTipViewType.MoreNumberIsOk);
            }
            else
            {
                // Below every limit it does the same as HandleMigrateOS.
                DispatcherTimerHelper.InvokeArchive.UIClicked();
                DispatcherTimerHelper.TrackingSpaceOperation.UIClicked();
                CloseWithArg(DiskRiskTipViewType.MigrateOS);
            }

        }

        /// <summary>
        /// Sets _closeRequested before raising the event, because the window's handler closes at
        /// once and OnClosingAsync checks the flag during that close; set afterwards, the chosen
        /// ViewType would be reset to None.
        /// </summary>
        private void CloseWithArg(DiskRiskTipViewType viewType)
        {
            _closeRequested = true;
            DialogResult = false;
            ViewType = viewType;
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        private bool _closeRequested;

        /// <summary>
        /// Migrating or cloning needs the disk the tip is about.
        /// </summary>
        private bool CanExecuteAction()
        {
            return SourceDisk != null;
        }

        /// <summary>
        /// A close by the window frame counts as the close button.
        /// </summary>
        public Task OnClosingAsync()
        {
            // Only a close that did not pass through CloseWithArg is reset here; otherwise the
            // recorded ViewType is kept.
            if (!_closeRequested)
            {
                DialogResult = false;
                ViewType = DiskRiskTipViewType.None;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The closed window no longer listens for close requests.
        /// </summary>
        public Task OnClosedAsync()
        {
            // Dropping every subscriber, including the window's handler, means a later
            // CloseWithArg raises nothing.
            CloseRequested = null;
            return Task.CompletedTask;
        }
    }
}
