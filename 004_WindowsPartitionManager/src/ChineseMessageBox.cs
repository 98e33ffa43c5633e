using System.Windows;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager
{
    /// <summary>
    /// The program's plain message box: the message dialog with the caption and text.
    /// </summary>
    public static class ChineseMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            bool yesNo = button == MessageBoxButton.YesNo || button == MessageBoxButton.YesNoCancel;
            string cancelText = button == MessageBoxButton.OK ? null : yesNo ? "No" : "Cancel";
            MessageIcon messageIcon = icon == MessageBoxImage.Error ? MessageIcon.Error : icon == MessageBoxImage.Warning ? MessageIcon.Warn : MessageIcon.Ok;
            bool confirmed = DialogHelper.ShowDialog(caption, text, yesNo ? "Yes" : "OK", cancelText, messageIcon);
            if (yesNo)
            {
                return confirmed ? MessageBoxResult.Yes : MessageBoxResult.No;
            }
            return confirmed ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}
