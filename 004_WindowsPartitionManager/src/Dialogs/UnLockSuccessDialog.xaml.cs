/*
 * Shows the secret key it is given after an unlock. From there the user can copy the key to the
 * clipboard, open a help page about recovery keys, or go back to the main window's home view. The
 * partition info is used only to decide whether the partition name element is shown.
 */
using System;
using System.Windows;
using TS.MvvmLight.Common.Controls;
using WindowsPartitionManager.Update;
using WindowsPartitionManager.Info;
using WindowsPartitionManager.PE;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs
{
    public partial class UnLockSuccessDialog : Window
    {

        private PartitionInfo m_PartitionInfo;
        private string m_SecretKey;
        /// <summary>
        /// This constructor leaves the key text empty and m_PartitionInfo null.
        /// </summary>
        public UnLockSuccessDialog()
        {
            InitializeComponent();
            this.Loaded += (e, o) => { WindowHelper.ForbidMaxSize(this); };
        }

        public UnLockSuccessDialog(string secretKey, PartitionInfo partitionInfo)
        {
            InitializeComponent();
            this.Loaded += (e, o) => { WindowHelper.ForbidMaxSize(this); };
            m_PartitionInfo = partitionInfo;
            m_SecretKey = secretKey;
            // The displayed key lives in this text box, and OnCopyClick copies it from here rather
            // than from m_SecretKey.
            secretKeyTxt.Text = secretKey;
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void OnCopyClick(object sender, RoutedEventArgs e)
        {
            MessageBoxHelper.SetSysClipboardText(secretKeyTxt.Text);
        }
        private void TextBlock_OnHyperLinkClick(object sender, KeywordRoutedEventArgs e)
        {
            // Opens a fixed help page through ActionHelper.
            ActionHelper.SafelyOpenWebPage("https://support.microsoft.com/en-us/help/4026244/microsoft-account-where-s-my-bitlocker-recovery-key");
        }

        private void PART_NAME_LoadedVisible(PartitionInfo obj)
        {
            // The name element is made visible only when the mount point equals
            // PubToKen.MonoPartPath; otherwise its visibility stays unchanged.
            if (m_PartitionInfo.Mount_point.Equals(PubToKen.MonoPartPath))
                PART_NAME.Visibility = Visibility.Visible;
        }

        private void ReturnHomePage_Click(object sender, RoutedEventArgs e)
        {
            // Brings the main window back on its home view before this dialog closes.
            Application.Current.MainWindow.Show();
            ViewModels.MainWindowVM.Instance.GoHome();
            this.Close();
        }
    }
}
