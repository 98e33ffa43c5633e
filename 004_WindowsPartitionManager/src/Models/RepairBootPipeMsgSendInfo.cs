using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models {
    public class RepairBootPipeMsgSendInfo {
        /// <summary>
        /// This name is the key used when the message is serialized.
        /// </summary>
        [DataMember(Name = "disk_number")]
        public int Disk_number { get; set; }

        [DataMember(Name = "startup_source")]
        public StartupSource StartupSource { get; set; }

        [DataMember(Name = "repair_boot_type")]
        public RepairBootType RepairBootType { get; set; }

        /// <summary>
        /// The drive of the system whose boot is repaired.
        /// </summary>
        [DataMember(Name = "target_drive")]
        public string TargetDrive { get; set; }

        /// <summary>
        /// The drive of the running system, whose boot files are copied.
        /// </summary>
        [DataMember(Name = "source_drive")]
        public string SourceDrive { get; set; }

        [DataMember(Name = "external_disk_type")]
        public ExternalDiskType ExternalDiskType { get; set; }

        /// <summary>
        /// The repair's log is copied beside the program's.
        /// </summary>
        [DataMember(Name = "copy_log")]
        public bool CopyLog { get; set; }
    }
}
