using System;using System.Runtime.Serialization;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerCheckPartOccupyModels : PartitionManagerDiskRequestData
    {
        /// <summary>
        /// The volume paths to check are carried inside the other_op_info object.
        /// </summary>
        [DataMember(Name = "other_op_info")]
        public CheckPartOccupyVolumePath Other_op_info
        {
            get;
            set;
        }
    }
}
