using System;using System.Runtime.Serialization;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class CheckPartOccupyVmemoryData
    {
        public string Part_Path
        {
            get;
            set;
        }

        public string MountPoint
        {
            get;
            set;
        }

        /// <summary>
        /// The volume holds a page file, so the user is offered to move it.
        /// </summary>
        public bool IsUsedVmemoryBtn { get; set; }

        /// <summary>
        /// The volume as the user sees it (label and path), and its free space in bytes.
        /// </summary>
        public string VolumeDescription { get; set; }

        public double VolumeFreeSpace { get; set; }
    }
}
