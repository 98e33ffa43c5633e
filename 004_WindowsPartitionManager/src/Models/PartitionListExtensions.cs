using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Models
{
    public static class PartitionListExtensions
    {
        /// <summary>
        /// The partitions without the unallocated entries, which stand for free space.
        /// </summary>
        public static List<PartitionInfo> RemoveUnusedPart(this List<PartitionInfo> partitions)
        {
            return partitions.Where(e => e.Partition_type != PartitionType.Unallocated).ToList();
        }

        /// <summary>
        /// A byte count as text in the largest fitting unit, e.g. 1610612736 as "1.50GB".
        /// </summary>
        public static string ToSizeString(this double bytes)
        {
            return SizeStringHelper.ByteToString(bytes, 2, SizeUnit.Auto, true);
        }
    }
}
