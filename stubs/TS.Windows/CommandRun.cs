// Stand-in for the outside library TS.Windows.Command: its command runner and its warning box.
using System.Threading;
using System.Windows;

namespace TS.Windows.Command
{
    /// <summary>
    /// Counts the commands started through the runner; none is started through it here.
    /// </summary>
    public static class CommandRun
    {
        private static int _running;

        public static bool IsRunning()
        {
            return Volatile.Read(ref _running) > 0;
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
