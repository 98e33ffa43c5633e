using System.Windows;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The small window that floats above the desktop while an operation runs.
    /// </summary>
    public static class FloatWindow
    {
        public static Window Current { get; set; }

        /// <summary>
        /// Closes the floating window, if one is open.
        /// </summary>
        public static void FloatWindowDestory()
        {
            Window window = Current;
            Current = null;
            window?.Dispatcher.Invoke(window.Close);
        }
    }
}
