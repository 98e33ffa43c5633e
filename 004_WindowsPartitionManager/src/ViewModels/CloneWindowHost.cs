using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using TS.Language;
using WindowsPartitionManager.Dialogs;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// What a clone page asks of the main window: switching its views, running work off or on the
    /// interface thread, the notices of the clone and whether the program may be closed meanwhile.
    /// </summary>
    public class CloneWindowHost
    {
        private readonly PageVMBase page;
        private bool canCloseApp = true;
        private bool closingWatched;

        public CloneWindowHost(PageVMBase page)
        {
            this.page = page;
        }

        /// <summary>
        /// The notice the clone shows; null when there is none.
        /// </summary>
        public string Notice { get; private set; }

        /// <summary>
        /// Takes the result of work run for the page; a failure is logged.
        /// </summary>
        public Action<bool> RunProcessStateHandle => succeeded =>
        {
            if (!succeeded)
            {
                Log.LogInstance.Error("{0}: work for the page failed", page.GetType().Name);
            }
        };

        /// <summary>
        /// Shows the view model of the clone view in the main window; without one, the page itself.
        /// </summary>
        public void OnCustomWindowViewChanged(string view, object viewModel = null)
        {
            Log.LogInstance.Info("Clone view {0}", view);
            Dispatch(() =>
            {
                if (MainWindowVM.Instance != null)
                {
                    MainWindowVM.Instance.CurrentPage = viewModel ?? page;
                }
            });
        }

        /// <summary>
        /// Lets the program be closed or not; with closeNow, a program that may be closed is.
        /// </summary>
        public void EnableCloseAppFunc(bool canClose, bool closeNow)
        {
            canCloseApp = canClose;
            Dispatch(() =>
            {
                Window window = Application.Current?.MainWindow;
                if (window != null && !closingWatched)
                {
                    closingWatched = true;
                    window.Closing += OnMainWindowClosing;
                }
                if (closeNow && canClose)
                {
                    window?.Close();
                }
            });
        }

        /// <summary>
        /// Runs the work off the interface thread, then hands its result to the handler on it;
        /// with lockApp the program cannot be closed while the work runs.
        /// </summary>
        public void OnCommonRunInIoThread(Func<object, bool> work, Action<bool> handler, bool lockApp = false)
        {
            if (lockApp)
            {
                EnableCloseAppFunc(false, false);
            }
            Task.Run(() => Run(work)).ContinueWith(done =>
            {
                if (lockApp)
                {
                    EnableCloseAppFunc(true, false);
                }
                Dispatch(() => handler?.Invoke(done.Result));
            });
        }

        /// <summary>
        /// Runs the work on the interface thread and hands its result to the handler.
        /// </summary>
        public void OnCommonRunInAppThread(Func<object, bool> work, Action<bool> handler, bool lockApp = false)
        {
            Dispatch(() => handler?.Invoke(Run(work)));
        }

        /// <summary>
        /// Shows the clone's notice about the partition and disk; with lockApp the program cannot
        /// be closed until the notice is taken back.
        /// </summary>
        public void OnWindowLockEvent(string notice, PartitionInfo partition, DiskInfo disk, bool lockApp = false)
        {
            Notice = LanguageManager.Instance.GetString(notice) + (partition == null ? string.Empty : " " + partition.Mount_point)
                + (disk == null ? string.Empty : " " + disk.Column1Text);
            Log.LogInstance.Info("Clone notice: {0}", Notice);
            if (lockApp)
            {
                EnableCloseAppFunc(false, false);
            }
        }

        /// <summary>
        /// Takes the notice back; a cancel also asks the partition helper to stop its clone.
        /// </summary>
        public void OnWindowUnLockEvent(string notice)
        {
            Log.LogInstance.Info("Clone notice ended: {0}", notice);
            Notice = null;
            EnableCloseAppFunc(true, false);
            if (notice == BindingStaticValueCollection.SW_CANCEL)
            {
                _ = NamedPipeClientQuery.Instance.StopClone();
            }
        }

        /// <summary>
        /// Warns of a risky clone once its pair is chosen: an empty target (the tip of the kind
        /// given), else a source whose bad-sector scan found bad sectors. The user's choice opens
        /// the system clone (MigrateOS) or the data-disk clone (DiskToClone); else the page stays.
        /// </summary>
        public static void ShowDiskRiskTip(DiskInfo source, DiskInfo target, DiskRiskTipViewType emptyTarget)
        {
            if (source == null || target == null)
            {
                return;
            }
            DiskRiskTipViewType choice = DiskRiskTipViewType.None;
            if (target.IsDiskUnlocate)
            {
                choice = DialogHelper.ShowDiskRiskTipDialog(source, target, emptyTarget);
            }
            else if (source.TotalBadSectorCount > 0)
            {
                choice = DialogHelper.ShowDiskRiskTipDialog(source, target, DiskRiskTipViewType.DiskHealthyTip);
            }
            if (choice == DiskRiskTipViewType.MigrateOS)
            {
                MainWindowVM.Instance?.Navigate(nameof(ViewModelLocator.CloneSystemDisk));
            }
            else if (choice == DiskRiskTipViewType.DiskToClone)
            {
                MainWindowVM.Instance?.Navigate(nameof(ViewModelLocator.CloneDataDisk));
            }
        }

        private void OnMainWindowClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = !canCloseApp;
        }

        private bool Run(Func<object, bool> work)
        {
            try
            {
                return work(page);
            }
            catch (Exception e)
            {
                Log.LogInstance.Error(e, "{0}: work for the page failed", page.GetType().Name);
                return false;
            }
        }

        private static void Dispatch(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
