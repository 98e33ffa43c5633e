using System.Windows;

namespace WindowsPartitionManager
{
    /// <summary>
    /// The program's plain message box.
    /// </summary>
    public static class ChineseMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(text, caption, button, icon);
        }
    }
}
