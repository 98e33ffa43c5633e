using System;
using System.IO;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The files the PE writing work keeps in the program's PE folder.
    /// </summary>
    public static class ConstHelper
    {
        /// <summary>
        /// The stored result of the last PE image writing.
        /// </summary>
        public static readonly string ISOBurnConfigResult = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PE", "ISOBurnConfigResult.json");

        /// <summary>
        /// The PE download configuration fetched last.
        /// </summary>
        public static readonly string TempConfigPEInfo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PE", "TempConfigPEInfo.json");
    }
}
