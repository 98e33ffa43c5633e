/*
 * Shows one modeless window at a time with close, register and buy actions. ShowDialog creates and
 * shows a window only when none is open, checking under a lock on the type. The Closed handler
 * clears that shared instance under the same lock so a later call can open a new window. Buy
 * closes the window, then opens a URL that ProductActive returns for the platform value.
 */
using System;
using System.Diagnostics;
using System.Windows;
using AgentSupportDotNET.Product;
using static WindowsPartitionManager.Register.PPMLogger;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// Interaction logic for DiskHealthRegisterDialog.xaml
    /// </summary>
    public partial class DiskHealthRegisterDialog : Window
    {
        /// <summary>
        /// Shared across callers and non-null while a window is open; it is read and written only
        /// inside the type lock.
        /// </summary>
        static DiskHealthRegisterDialog _instance = null;
        private string _label;
        private bool _bExited;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DiskHealthRegisterDialog()
        {
            InitializeComponent();
            // Without this reset, _instance would stay set after closing and ShowDialog would
            // never open another window.
            this.Closed += new EventHandler(delegate (object e, EventArgs o) {
                lock (typeof(DiskHealthRegisterDialog))
                {
                    _instance = null;
                }
            });
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowDialog(Window owner, string label)
        {
            lock (typeof(DiskHealthRegisterDialog))
            {
                // A call made while a window is already open does nothing, so that call's label
                // and owner are dropped.
                if (_instance == null)
                {
                    _instance = new DiskHealthRegisterDialog();
                    _instance._label = label;
                    _instance.Owner = owner;
                    // Show returns at once, unlike a modal dialog, so the owner window stays
                    // usable while this one is open.
                    _instance.Show();
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void btn_Close_Click(object e, RoutedEventArgs o)
        {
            this.Close();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void btn_Register_Click(object e, RoutedEventArgs o)
        {
            ShowRegisterDlg();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void btn_Buy_Click(object e, RoutedEventArgs o)
        {
            this.Close();
            string url = ProductActive.GetUserLicenseTypeDialyeAction(_PLATFORM);
            // UseShellExecute makes the shell open the URL with its default handler rather than
            // start it as a program.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
