using System;
using System.Diagnostics;

namespace WindowsPartitionManager.Helper
{
    public static class ActionHelper
    {
        /// <summary>
        /// Opens the page in the default browser; a failure is logged, not thrown.
        /// </summary>
        public static void SafelyOpenWebPage(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LoggerHelper.Log.Error(ex, url);
            }
        }
    }
}
