using System.Diagnostics;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// State and services the pages share while the program runs.
    /// </summary>
    public static class GlobalDataHelper
    {
        /// <summary>
        /// Opens the tutorial video of the operation in the browser.
        /// </summary>
        public static void ShowVideoByOperateType(OperateType operateType, bool isShow)
        {
            if (!isShow)
            {
                return;
            }
            Process.Start(new ProcessStartInfo("https://www.partition-help.example/video/" + operateType.ToString().ToLowerInvariant() + ".html") { UseShellExecute = true });
        }
    }
}
