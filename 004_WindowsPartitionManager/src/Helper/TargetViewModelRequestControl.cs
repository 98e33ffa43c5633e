using System.Diagnostics;
using System.Windows;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Asks the screens of a process of this program to act.
    /// </summary>
    public static class TargetViewModelRequestControl
    {
        /// <summary>
        /// Asks the process to close: this program shuts down, another copy of it gets a close
        /// request to its main window; a process of another program has no screens to ask.
        /// </summary>
        public static void Control(int processId, ForceCloseProcessInfo info)
        {
            LoggerHelper.Log.Info($"Close process {processId}, from child: {info.CloseFromChild}");
            using (Process current = Process.GetCurrentProcess())
            {
                if (processId == current.Id)
                {
                    Application.Current.Shutdown();
                    return;
                }
                using (Process process = Process.GetProcessById(processId))
                {
                    if (process.ProcessName == current.ProcessName)
                    {
                        process.CloseMainWindow();
                    }
                }
            }
        }
    }
}
