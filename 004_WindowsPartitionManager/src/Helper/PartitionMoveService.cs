using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class PartitionMoveService
    {
        /// <summary>
        /// How far a partition start moves when it is aligned: 2048 sectors of the disk.
        /// </summary>
        public static long GetDeltaOffset(DiskInfo disk)
        {
            return (disk?.Sector_size > 0 ? disk.Sector_size : (long)UnitAdapter.SectorSize) * 2048;
        }
    }
}
