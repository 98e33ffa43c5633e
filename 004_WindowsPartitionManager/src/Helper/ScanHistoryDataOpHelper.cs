namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The area of the bad-sector history the user is looking at: disk, first sector and length
    /// in sectors.
    /// </summary>
    public static class ScanHistoryDataOpHelper
    {
        public static int CurrentDiskNumber { get; private set; }

        public static ulong CurrentStartSector { get; private set; }

        public static ulong CurrentSectorSize { get; private set; }

        public static void SetCurrentScanHistoryData(int diskNumber, ulong startSector, ulong sectorSize)
        {
            CurrentDiskNumber = diskNumber;
            CurrentStartSector = startSector;
            CurrentSectorSize = sectorSize;
        }
    }
}
