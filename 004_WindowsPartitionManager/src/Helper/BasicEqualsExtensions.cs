using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Whether two readings describe the same disk or partition in the same state, whatever object
    /// each reading made.
    /// </summary>
    public static class BasicEqualsExtensions
    {
        public static bool BasicEquals(this DiskInfo disk, DiskInfo other)
        {
            return other != null && disk.Index == other.Index && disk.Device_id == other.Device_id && disk.Total_size == other.Total_size
                && disk.Dpt_type == other.Dpt_type && disk.Partitions.Count == other.Partitions.Count;
        }

        public static bool BasicEquals(this PartitionInfo partition, PartitionInfo other)
        {
            return other != null && partition.Index == other.Index && partition.Disk_offset == other.Disk_offset && partition.Total_size == other.Total_size
                && partition.System_type == other.System_type && partition.Mount_point == other.Mount_point && partition.Bitlocker_status == other.Bitlocker_status;
        }
    }
}
