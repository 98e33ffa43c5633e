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
    }
}
