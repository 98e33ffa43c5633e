/*
 * Request model for checking whether a partition is in use. It inherits the disk request fields
 * and adds a list of volume paths. The remaining properties carry Newtonsoft's JsonIgnore, so they
 * never reach the JSON payload.
 */
using System;using System.Runtime.Serialization;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerCheckPartOccupyModels : PartitionManagerDiskRequestData
    {
        /// <summary>
        /// The volume paths to check; null unless a caller assigns a CheckPartOccupyVolumePath.
        /// </summary>
        [DataMember(Name = "other_op_info")]
        public CheckPartOccupyVolumePath Other_op_info
        {
            get;
            set;
        }

        /// <summary>
        /// What a task dialog asks about (not sent): the receiver of its message fills the request
        /// above from these.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string DiskId { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string DriveLetter { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string UniqueId { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public bool CanRequestData { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public PartitionManagerRequestCmdType PartitionManagerRequestCmdType { get; set; }

        /// <summary>
        /// A plain int, so this model checks no range and accepts any value.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int VMemoryLeftCalculationRuleType { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public bool RecoveryPartitionFileSystem { get; set; }

        /// <summary>
        /// Like every bool here, it is false until set.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsPE { get; set; }
    }
}
