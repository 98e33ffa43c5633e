using System.Diagnostics;
using System.Windows;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Asks the screens of a process to act.
    /// </summary>
    public static class TargetViewModelRequestControl
    {
        /// <summary>
        /// Asks the process to close: this program shuts down, another process gets a close
        /// request to its main window.
        /// </summary>
        public static void Control(int processId, ForceCloseProcessInfo info)
        {
            LoggerHelper.Log.Info($"Close process {processId}, from child: {info.CloseFromChild}");
            if (processId == Process.GetCurrentProcess().Id)
            {
                Application.Current.Shutdown();
                return;
            }
            using (Process process = Process.GetProcessById(processId))
            {
                process.CloseMainWindow();
            }
        }
    }
}
