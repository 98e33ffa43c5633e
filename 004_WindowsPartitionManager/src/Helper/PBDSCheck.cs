using System;
using System.IO;

namespace WindowsPartitionManager.Helper
{
    public static class PBDSCheck
    {
        /// <summary>
        /// The check record of the PE image last written.
        /// </summary>
        public static readonly string PBDSCheckISOFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PE", "PBDSCheckISO.json");
    }
}
