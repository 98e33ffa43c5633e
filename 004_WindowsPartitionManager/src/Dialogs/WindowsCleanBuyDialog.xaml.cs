/*
 * Shows a small purchase prompt. Its close button closes the window, and its register button opens
 * a product web page in the default browser while the dialog stays open. The constructor stores a
 * label, "Cleanup" by default, and wires both click handlers after InitializeComponent, because
 * the named buttons exist only once the XAML has loaded.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// WindowsCleanBuyDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WindowsCleanBuyDialog : Window
    {
        private readonly string _gaLabel;

        public WindowsCleanBuyDialog(string gaLabel = "Cleanup")
        {
            this._gaLabel = gaLabel;
            InitializeComponent();
            this.close.Click += Close_Click;
            this.Register_Btn.Click += Register_Click;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A URL is not an executable, so UseShellExecute = true is needed for the shell to hand it
        /// to the default browser.
        /// </summary>
        private void Register_Click(object sender, RoutedEventArgs e)
        {
            // 跳转到购买页面的逻辑
            Process.Start(new ProcessStartInfo("https://www.jaltetec.example/partition-manager.html") { UseShellExecute = true });
        }
    }
}
