/*
 * An outgoing parse request: a pass count plus, for each disk, a path and the Start/End zones to
 * parse.
 */
namespace WindowsPartitionManager.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// DiskDataParsePipeMsgSendInfo
    /// </summary>
    public class DiskDataParsePipeMsgSendInfo
    {
        public int Passes { get; set; }

        public List<ParseDiskInfo> Parse_disk_info { get; set; }
    }
}
