/*
 * Carries one moved_size value reported back during a filesystem conversion.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class TSFilesystemConvertMovedSizeResponseData
    {
        [DataMember(Name = "moved_size")]
        public long Moved_size { get; set; }
    }
}
