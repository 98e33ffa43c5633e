// Stand-in for the outside message-box library TSMessageBoxNamespace: the WPF message box shows the text.
using System.Windows;

namespace TSMessageBoxNamespace
{
    public static class TSMessageBox
    {
        public static MessageBoxResult Show(string text, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(text, string.Empty, button, image);
        }

        public static MessageBoxResult Show(string text, MessageBoxButton button)
        {
            return MessageBox.Show(text, string.Empty, button);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MessageBox.Show(text, caption, button, image);
        }
    }
}
