using System.Diagnostics;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Checks of the helper processes before they are called.
    /// </summary>
    public static class CheckServices
    {
        /// <summary>
        /// True when the base library process runs.
        /// </summary>
        public static bool CheckBaseLibrary()
        {
            return Process.GetProcessesByName(NamePipeBaseLibrary.Instance.ProcessName).Length > 0;
        }
    }
}
