using System.Windows;

namespace WindowsPartitionManager.Helper
{
    public static class WindowHelper
    {
        /// <summary>
        /// Keeps the window from being maximized: a maximized state goes back to normal.
        /// </summary>
        public static void ForbidMaxSize(Window window)
        {
            window.StateChanged += (s, e) => { if (window.WindowState == WindowState.Maximized) window.WindowState = WindowState.Normal; };
        }
    }
}
