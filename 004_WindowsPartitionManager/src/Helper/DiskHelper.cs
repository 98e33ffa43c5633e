using System;
using System.Collections.Generic;
using System.Linq;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Drive letters of the system.
    /// </summary>
    public static class DiskHelper
    {
        /// <summary>
        /// The letters C: to Z: that no drive of the system holds, each as "X:".
        /// </summary>
        public static List<string> GetLogicalDrives()
        {
            HashSet<char> used = new HashSet<char>(Environment.GetLogicalDrives().Where(d => d.Length > 0).Select(d => char.ToUpperInvariant(d[0])));
            return Enumerable.Range('C', 24).Select(c => (char)c).Where(c => !used.Contains(c)).Select(c => c + ":").ToList();
        }
    }
}
