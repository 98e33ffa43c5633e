/*
 * Carries a device string, a test profile and a temporary directory path, each tagged with a
 * snake_case DataMember name.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskHelathTestModels
{
    public class DiskHealthTestOtherOpInfo
    {
        [DataMember(Name = "device")]
        public string Device { get; set; }

        [DataMember(Name = "profile")]
        public DiskHealthTestProfileType Profile { get; set; }

        [DataMember(Name = "temp_dir_path")]
        public string Temp_dir_path { get; set; }
    }
}
