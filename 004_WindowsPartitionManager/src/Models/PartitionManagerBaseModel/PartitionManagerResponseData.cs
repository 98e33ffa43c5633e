/*
 * Response and auxiliary payloads: an empty body for replies with no data, a body carrying a new
 * partition's info, and a body holding a backup file path for partition table restore.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerEmptyResponseData
    {
    }

    public class PartitionManagerNewPartResponseData
    {
        [DataMember(Name = "new_part_info")]
        public PartitionInfo New_part_info { get; set; }
    }

    public class PartitionManagerRestorePartitionTableData
    {
        [DataMember(Name = "backup_file_path")]
        public string Backup_file_path { get; set; }
    }
}
