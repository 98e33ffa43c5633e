/*
 * View model for a disk clone and migrate menu page, holding the chosen clone operation type and
 * two flags for which clone page is shown, each raising a change notification when set. On page
 * load it checks the firmware environment and hides the back button under PE. A request to go back
 * to main is refused with a warning while a command is running. Otherwise it passes through
 * BackToMain and ReturnToMain to the base handler with OperateType.Other.
 */
using System.Windows;
using TS.Windows.Command;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.ViewModels
{
    public class CloneAndMigrateMenuVM : PageVMBase
    {
        /// <summary>
        /// Changed only through CloneAndMigrateMenuVM.CloneOperateType so that bindings are
        /// notified.
        /// </summary>
        private DiskCloneOperateType cloneOperateType;
        private bool currentIsPEEnv;

        public DiskCloneOperateType CloneOperateType
        {
            get
            {
                return this.cloneOperateType;
            }
            set
            {
                this.cloneOperateType = value;
                // Raised on every set, even when the value is unchanged; the string must match the
                // property name or bound views won't refresh.
                base.RaisePropertyChanged("CloneOperateType");
            }
        }

        private bool currentIsCloneMenuPage;
        private bool currentIsCloneDetailPage;

        /// <summary>
        /// Whether the clone menu is the page shown.
        /// </summary>
        public bool CurrentIsCloneMenuPage
        {
            get
            {
                return this.currentIsCloneMenuPage;
            }
            set
            {
                this.currentIsCloneMenuPage = value;
                base.RaisePropertyChanged("CurrentIsCloneMenuPage");
            }
        }

        /// <summary>
        /// Whether a clone page opened from the menu is shown.
        /// </summary>
        public bool CurrentIsCloneDetailPage
        {
            get
            {
                return this.currentIsCloneDetailPage;
            }
            set
            {
                this.currentIsCloneDetailPage = value;
                base.RaisePropertyChanged("CurrentIsCloneDetailPage");
            }
        }

        /// <summary>
        /// Assigning through the setters rather than the fields also raises both change
        /// notifications at construction.
        /// </summary>
        public CloneAndMigrateMenuVM ()
        {
            this.CurrentIsCloneMenuPage = false;
            this.CurrentIsCloneDetailPage = false;
        }

        public bool CurrentIsPEEnv
        {
            get
            {
                return this.currentIsPEEnv;
            }
            set
            {
                this.currentIsPEEnv = value;
                base.RaisePropertyChanged("CurrentIsPEEnv");
            }
        }
        /// <summary>
        /// Runs on each page load, so CurrentIsPEEnv is recomputed every time.
        /// </summary>
        protected override void OnPageLoaded()
        {
            // The PE flag is set only when SystemInformation.GetFirmwareEnvironment() returns
            // FIRMWARE_ENVIRONMENT_PE; any other result leaves the back button as it was.
            this.CurrentIsPEEnv = SystemInformation.FIRMWARE_ENVIRONMENT_PE == SystemInformation.GetFirmwareEnvironment ();
            if (this.CurrentIsPEEnv)
            {
                base.BackButtonVisibility = Visibility.Hidden;
            }
        }
        private void ReturnToMain ()
        {
            base.OnBackToMain (OperateType.Other);
        }
        /// <summary>
        /// The passed operateType is ignored: the request always reaches the base handler as
        /// OperateType.Other.
        /// </summary>
        protected override void OnBackToMain (OperateType operateType)
        {
            if (CommandRun.IsRunning ())
            {
                Dialog.Warn (base.GetLocalization ("OnlyCanPerformOneTaskAtATime"));
                return;
            }
            // ReturnToMain calls base.OnBackToMain directly, so this override is not re-entered.
            this.BackToMain ();
        }
        private void BackToMain ()
        {
            this.ReturnToMain ();
        }
    }
}
