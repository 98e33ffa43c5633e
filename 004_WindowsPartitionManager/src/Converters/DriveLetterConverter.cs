using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// Answers which partition table the disk holding a partition has.
    /// </summary>
    public class DriveLetterConverter
    {
        private static readonly DriveLetterConverter instance = new DriveLetterConverter();

        public static DriveLetterConverter Instance()
        {
            return instance;
        }

        /// <summary>
        /// The layout of the partition's disk, as the disk list reported it.
        /// </summary>
        public DiskLayout KernelGetDiskLayout(PartitionInfo partition)
        {
            return new DiskLayout(partition.OwerDisk?.Dpt_type ?? PartitionTableType.RAW);
        }

        public bool IsGpt(PartitionInfo partition)
        {
            return KernelGetDiskLayout(partition).IsGpt();
        }

        public class DiskLayout
        {
            private readonly PartitionTableType tableType;

            public DiskLayout(PartitionTableType tableType)
            {
                this.tableType = tableType;
            }

            public bool IsMbr()
            {
                return tableType == PartitionTableType.MBR;
            }

            public bool IsGpt()
            {
                return tableType == PartitionTableType.GPT;
            }
        }
    }
}
