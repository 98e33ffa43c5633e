using System.Collections.Generic;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The disk list exported before a recovery, to go back to.
    /// </summary>
    public class XmlExportExample
    {
        /// <summary>
        /// The file the list is exported to.
        /// </summary>
        public const string ExportValue = "DiskPartList.json";

        public List<DiskInfo> DiskInfos { get; set; } = new List<DiskInfo>();
    }
}
