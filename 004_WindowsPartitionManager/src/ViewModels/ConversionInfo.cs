using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    public static class ConversionInfo
    {
        /// <summary>
        /// The name of the logical partition of the current disk at this place of the conversion
        /// (those become primary partitions); empty past the last.
        /// </summary>
        public static string ExchangeConversionRow(int row)
        {
            PartitionInfo partition = GlobalVariable.CurrentDisk?.Partitions.Where(p => p.Partition_type.HasFlag(PartitionType.Logical)).OrderBy(p => p.Disk_offset).ElementAtOrDefault(row);
            return partition == null ? string.Empty : partition.Mount_point ?? partition.Name;
        }
    }
}
