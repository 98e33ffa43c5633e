/*
 * Describes one file in a conversion: its source and target paths, its size and a file record
 * number, each tagged with an explicit key name.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class TSFilesystemConvertThrowFileInfo
    {
        [DataMember(Name = "source_path")]
        public string Source_path { get; set; }
        
        [DataMember(Name = "size")]
        public long Size { get; set; }
        
        [DataMember(Name = "fileRecord_num")]
        public long FileRecord_num { get; set; }

        [DataMember(Name = "target_path")]
        public string Target_path { get; set; }
    }
}
