// Stand-in for the outside library TS.Windows.Command: its command runner and its warning box.
using System.Windows;

namespace TS.Windows.Command
{
    /// <summary>
    /// The command runner; no command is started through it here.
    /// </summary>
    public static class CommandRun
    {
        public static bool IsRunning()
        {
            return false;
        }
    }

    public static class Dialog
    {
        /// <summary>
        /// Shows the text as a warning with an OK button.
        /// </summary>
        public static void Warn(string text)
        {
            MessageBox.Show(text, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
