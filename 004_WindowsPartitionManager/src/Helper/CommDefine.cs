using System;
using System.IO;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Facts the boot repair works with.
    /// </summary>
    public static class CommDefine
    {
        /// <summary>
        /// The program runs on Windows XP.
        /// </summary>
        public static bool isWinXpSys => Environment.OSVersion.Version.Major == 5;

        /// <summary>
        /// The boot-repair service, beside the program.
        /// </summary>
        public static string RepairBootAgeng => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RepairUEFIService.exe");

        /// <summary>
        /// The root of the running system's drive, as "C:\".
        /// </summary>
        public static string SysDriver => Path.GetPathRoot(Environment.SystemDirectory);
    }
}
