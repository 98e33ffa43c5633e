namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Whether a partition to create takes in the free space before it and after it.
    /// </summary>
    public class Extent
    {
        public Extent(bool extendToStart, bool extendToEnd)
        {
            ExtendToStart = extendToStart;
            ExtendToEnd = extendToEnd;
        }

        public bool ExtendToStart { get; }

        public bool ExtendToEnd { get; }
    }
}
