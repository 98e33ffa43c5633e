/*
 * Unlocks the partition's BitLocker volume with a user-entered key without freezing the window.
 * The click handler checks the key, runs the unlock on a worker thread, then returns to the UI
 * thread to act on the result. Success closes the dialog with true, a wrong password allows a
 * retry, and other failures close it with false.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// BitLockerUnLockDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BitLockerUnLockDialog : Window
    {
        /// <summary>
        /// Source of the mount point given to the unlock call; only the second constructor sets it.
        /// </summary>
        private PartitionInfo _partitionInfo;
        public BitLockerUnLockDialog()
        {
            InitializeComponent();
        }

        public BitLockerUnLockDialog(PartitionInfo partitionInfo)
        {
            InitializeComponent();

            _partitionInfo = partitionInfo;
        }

        private void UnLockButton_Click(object sender, RoutedEventArgs e)
        {
            string secretKey = SecretKey_TextBox.Text;

            if (string.IsNullOrEmpty(secretKey))
            {
                MessageBox.Show(this, App.Current.FindResource("BitLockerDialog_ToastMsg_EmptyKey").ToString());
                return;
            }

            // Blocks repeat clicks while unlocking. Only the wrong-password path re-enables it,
            // because the other outcomes close the window.
            UnLockButton.IsEnabled = false;

            Action onSuccess = () =>
            {
                this.DialogResult = true;
            };

            Action onWrongPassword = () =>
            {
                UnLockButton.IsEnabled = true;
                MessageBox.Show(this, App.Current.FindResource("BitLockerDialog_ToastMsg_WrongPassword").ToString());
            };

            Action onError = () =>
            {
                MessageBox.Show(this, App.Current.FindResource("BitLockerDialog_ToastMsg_Error").ToString());
                this.DialogResult = false;
            };

            Task.Run(() =>
            {
                BitLockerUnlockResult result = BitLocker.Instance.UnlockBitLocker(_partitionInfo.Mount_point, secretKey);

                // Dialog state and message boxes belong to the UI thread, so the outcome is
                // handled through the dispatcher.
                Dispatcher.Invoke(() =>
                {
                    if (result.Success)
                    {
                        onSuccess();
                    }
                    else if (result.Status == BitLockerVolumeStatus.WrongPassword)
                    {
                        onWrongPassword();
                    }
                    else
                    {
                        onError();
                    }
                });
            });
        }
    }
}
