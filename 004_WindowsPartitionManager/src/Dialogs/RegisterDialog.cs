namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// The activation window a paid function opens. Registration shows the disk health register
    /// dialog; no licence can be activated in this build, so it never succeeds.
    /// </summary>
    public class RegisterDialog
    {
        public static RegisterDialog Instance { get; } = new RegisterDialog();

        public RegisterDialogViewModel ViewModel { get; } = new RegisterDialogViewModel();

        public void ShowActivateWindow()
        {
            Helper.DialogHelper.ShowDiskHealthRegisterDialog(ViewModel.RegistrerSource);
        }

        /// <summary>
        /// Whether the last activation succeeded.
        /// </summary>
        public bool IsSuccessForBugFix()
        {
            return false;
        }

        /// <summary>
        /// What the activation window shows.
        /// </summary>
        public class RegisterDialogViewModel
        {
            /// <summary>
            /// The function that asked for registration.
            /// </summary>
            public string RegistrerSource { get; set; }

            public string Caption { get; set; }

            public string RegisterWindowName { get; set; }

            /// <summary>
            /// The window opens on its first way of registering and on its activation view; it has
            /// one of each.
            /// </summary>
            public void SelectFirstRegisterType()
            {
                Caption = Caption ?? RegisterWindowName;
            }

            public void ShowActivateView()
            {
                Caption = Caption ?? RegisterWindowName;
            }
        }
    }
}
