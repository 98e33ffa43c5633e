using System;
using System.IO;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Places the scan and repair helpers share with this program.
    /// </summary>
    public static class RepairHelper
    {
        /// <summary>
        /// The scan's work file; its folder, the program's own, also holds DataReturnPipe.tst.
        /// </summary>
        public static string JunkFilesPath { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JunkFiles.dat");
    }
}
