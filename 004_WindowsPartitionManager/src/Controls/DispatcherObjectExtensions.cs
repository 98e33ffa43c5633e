using System;
using System.Windows.Threading;

namespace WindowsPartitionManager.Controls
{
    public static class DispatcherObjectExtensions
    {
        /// <summary>
        /// Runs the action on the element's UI thread, at once when already on it.
        /// </summary>
        public static void InvokeUiThread(this DispatcherObject element, Action action)
        {
            if (element.CheckAccess())
            {
                action();
            }
            else
            {
                element.Dispatcher.Invoke(action);
            }
        }
    }
}
