namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The measure of a disk's partition-table conversion.
    /// </summary>
    public class ChartWrapper
    {
        /// <summary>
        /// The disk has a partition table to convert.
        /// </summary>
        public bool ka42n7s41S { get; set; }

        public ConversionType ZslLxTselw { get; set; }

        /// <summary>
        /// Nothing on the disk is touched by the conversion: it holds no partition.
        /// </summary>
        public bool en7fths6Qf { get; set; }

        /// <summary>
        /// The number the notice names: the partitions the conversion has to deal with.
        /// </summary>
        public int Params { get; set; }
    }
}
