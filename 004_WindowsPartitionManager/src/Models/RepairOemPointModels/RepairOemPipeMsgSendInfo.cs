/*
 * Request naming a partition only by disk and partition number. Both are nullable, so null means
 * not given, which differs from 0.
 */
using System;using System.Runtime.Serialization;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    public class RepairOemPipeMsgSendInfo
    {
        [DataMember(Name = "disk_number")]
        public int? Disk_number
        {
            get;set;
        }

        [DataMember(Name = "partition_number")]
        public int? Partition_number
        {
            get;
            set;
        }
    }
}
