namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The disk a disk function (stability test, bad-sector scan) is started for.
    /// </summary>
    public class DiskGaContext
    {
        public int IndexID { get; set; }

        /// <summary>
        /// The disk's partition table as text.
        /// </summary>
        public string Index { get; set; }

        public PartitionTableType DiskType { get; set; }
    }
}
