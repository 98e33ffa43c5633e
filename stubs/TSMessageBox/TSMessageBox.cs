// Stand-in for the outside library's message box TSMessageBox, shown as the WPF one.
using System.Windows;

namespace TSMessageBoxNamespace
{
    public static class TSMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }
    }
}
