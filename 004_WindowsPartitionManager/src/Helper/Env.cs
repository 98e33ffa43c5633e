using System.Diagnostics;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// How the program runs.
    /// </summary>
    public static class Env
    {
        /// <summary>
        /// Under a debugger a failed disk read is let through, so the rest of the refresh can be followed.
        /// </summary>
        public static bool Debug => Debugger.IsAttached;
    }
}
