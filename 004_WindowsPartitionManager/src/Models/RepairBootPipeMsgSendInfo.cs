using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models {
    public class RepairBootPipeMsgSendInfo {
        /// <summary>
        /// This name is the key used when the message is serialized.
        /// </summary>
        [DataMember(Name = "disk_number")]
        public int Disk_number { get; set; }
    }
}
