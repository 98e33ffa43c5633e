/*
 * One disk entry of a parse request: its path and the list of zones held in Zone.
 */
namespace WindowsPartitionManager.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// ParseDiskInfo
    /// </summary>
    public class ParseDiskInfo
    {
        public string Disk_path { get; set; }

        public List<ParsePartitionInfo> Zone { get; set; }
    }
}
