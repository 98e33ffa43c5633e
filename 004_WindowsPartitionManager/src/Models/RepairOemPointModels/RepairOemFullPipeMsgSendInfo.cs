/*
 * Request naming a partition by disk and partition number, the same pair RepairOemPipeMsgSendInfo
 * carries. It adds a Windows directory and drive-letter preferences.
 */
using System;using System.Runtime.Serialization;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    public class RepairOemFullPipeMsgSendInfo
    {
        /// <summary>
        /// Nullable, so null means not set, which differs from disk 0.
        /// </summary>
        [DataMember(Name = "disk_number")]
        public int? Disk_number
        {
            get;
            set;
        }

        [DataMember(Name = "partition_number")]
        public int? Partition_number
        {
            get;
            set;
        }

        [DataMember(Name = "windows_directory")]
        public string Windows_directory
        {
            get;
            set;
        }

        [DataMember(Name = "preferred_drive_letter")]
        public string Preferred_drive_letter
        {
            get;
            set;
        }

        /// <summary>
        /// A non-nullable bool, so it is false whenever nothing sets it.
        /// </summary>
        [DataMember(Name = "keep_drive_letter")]
        public bool Keep_drive_letter
        {
            get;
            set;
        }
    }
}
