using System;
using System.Diagnostics;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Recovery of the base library after it ended with an undefined state.
    /// </summary>
    public static class UEFICheckOSStatus
    {
        /// <summary>
        /// Ends the base library process, so the next request meets a fresh one.
        /// </summary>
        public static void Recovery_CoreExceptionHandle()
        {
            foreach (Process process in Process.GetProcessesByName(NamePipeBaseLibrary.Instance.ProcessName))
            {
                try
                {
                    process.Kill();
                }
                catch (Exception e)
                {
                    LogManager.CommonLogger.Error(e, "Recovery_CoreExceptionHandle");
                }
            }
        }
    }
}
