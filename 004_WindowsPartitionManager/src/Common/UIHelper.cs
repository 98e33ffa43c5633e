using System;
using System.Windows;

namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// Runs work on the user-interface thread.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// Runs the action on the application's dispatcher and waits for it; on that thread it runs
        /// at once.
        /// </summary>
        public static void RunInUIThread(Action action)
        {
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(action);
            }
        }
    }
}
