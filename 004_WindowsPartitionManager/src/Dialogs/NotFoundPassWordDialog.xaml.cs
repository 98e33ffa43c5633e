/*
 * Unlocks a BitLocker volume for the partition given to the constructor, using the password or
 * recovery key the user types. On success it removes the volume's key protectors, re-enables
 * BitLocker marked as interrupted, closes the dialog and refreshes the hardware list. On failure
 * it shows a warning and leaves the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Common.Controls;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// NotFoundPassWordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class NotFoundPassWordDialog : Window
    {
        /// <summary>
        /// Only the second constructor sets this; the parameterless one leaves it null, yet the
        /// unlock handler reads it.
        /// </summary>
        private PartitionInfo partitionInfo;

        public NotFoundPassWordDialog()
        {
            InitializeComponent();
        }

        public NotFoundPassWordDialog(PartitionInfo partitionInfo)
        {
            InitializeComponent();
            this.partitionInfo = partitionInfo;
        }

        /// <summary>
        /// Opens the trimmed text of the clicked keyword as a web page.
        /// </summary>
        void root_MouseUp(object sender, KeywordRoutedEventArgs e)
        {
            ActionHelper.SafelyOpenWebPage(e.RoutedText.Trim());
        }

        private void Rename_TextBox_TextChanged(object sender, RoutedEventArgs e)
        {
        }

        private void UnLockButton_Click(object sender, RoutedEventArgs e)
        {
            var passWord = SecretKey_TextBox.Text.Trim();

            var manageBitLockerHelper = BitLocker.Instance;

            // Unless the partition is named WIN-REPAIR or the input equals the fixed value, a
            // fully encrypted volume is locked first, so the unlock below acts on a locked volume.
            if (!"WIN-REPAIR".Equals(partitionInfo.Name) && !passWord.Equals("efccf46a"))
            {
                var tmpBitLocker = manageBitLockerHelper.GetBitLockerVolume(partitionInfo.HasVolumeGUIDPath);
                if (tmpBitLocker.Status == BitLockerVolumeStatus.FullyEncrypted)
                {
                    manageBitLockerHelper.SetBitLockerLock(tmpBitLocker);
                }
            }

            bool flag = manageBitLockerHelper.UnLockBitLocker(
                volumeGUIDPath: partitionInfo.HasVolumeGUIDPath, passWord: passWord.Trim());

            if (flag == true)
            {
                manageBitLockerHelper.RemoveBitLockerKeyProtectors(partitionInfo.HasVolumeGUIDPath);

                manageBitLockerHelper.EnableBitLocker(partitionInfo.HasVolumeGUIDPath, null, isInterrupted: true);
                this.Close();
                HardwareHelper.RefreshHardware();
            }
            else
            {
                DialogHelper.ShowHasSubtitleDialogAsync("警告", "您输入的密码/恢复秘钥有误..", "OK");
                return;
            }
        }
    }
}
