/*
 * Pairs a ControlCmdType command with a list of disk path strings, with no logic of its own.
 */
namespace WindowsPartitionManager.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// DiskDataParseTempSendPipeMsgInfo
    /// </summary>
    public class DiskDataParseTempSendPipeMsgInfo
    {
        public ControlCmdType Cmd { get; set; }

        public List<string> Disk_path { get; set; }
    }
}
