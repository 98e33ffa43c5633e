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
        public bool HasTableToConvert { get; set; }

        public ConversionType Conversion { get; set; }

        /// <summary>
        /// Nothing on the disk is touched by the conversion: it holds no partition.
        /// </summary>
        public bool DiskIsEmpty { get; set; }

        /// <summary>
        /// The number the notice names: the partitions the conversion has to deal with.
        /// </summary>
        public int Params { get; set; }
    }
}
