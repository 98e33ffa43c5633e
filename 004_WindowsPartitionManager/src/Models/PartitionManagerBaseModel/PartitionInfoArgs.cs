using System;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    /// <summary>
    /// Finds the partition an operation is for again after the disks were read anew: by disk and
    /// offset.
    /// </summary>
    public class PartitionInfoArgs
    {
        public string DiskHardwareID { get; set; }

        public long Offset { get; set; }

        public Tuple<string, string> NewCreatedInfo { get; set; }
    }
}
