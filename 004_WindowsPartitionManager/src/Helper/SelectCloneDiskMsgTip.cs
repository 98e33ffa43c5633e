using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// What the partition-style check of a disk clone found: the source partition to clone from.
    /// </summary>
    public class SelectCloneDiskMsgTip
    {
        public PartitionInfo PartitionInfo { get; set; }
    }
}
