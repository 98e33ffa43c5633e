/*
 * Holds the list of volume paths for a partition-occupancy check; the list stays null until it is
 * assigned.
 */
using System;using System.Collections.Generic;using System.Runtime.Serialization;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class CheckPartOccupyVolumePath
    {
        [DataMember(Name = "volume_paths")]
        public List<string> Volume_paths
        {
            get;
            set;
        }
    }
}
