namespace WindowsPartitionManager.Helper
{
    public static partial class PEDeviceManager
    {
        /// <summary>
        /// One Win32_DiskDrive row as WMI reports it; Partitions is the partition count.
        /// </summary>
        public class DiskInfo
        {
            public int BytesPerSector { get; set; }
            public string Caption { get; set; }
            public string Description { get; set; }
            public string DeviceID { get; set; }
            public int DiskIndex { get; set; }
            public string InterfaceType { get; set; }
            public string Manufacturer { get; set; }
            public string Model { get; set; }
            public string Name { get; set; }
            public int Partitions { get; set; }
            public int SCSIBus { get; set; }
            public int SCSILogicalUnit { get; set; }
            public int SCSIPort { get; set; }
            public int SCSITargetId { get; set; }
            public int SectorsPerTrack { get; set; }
            public int Signature { get; set; }
            public long Size { get; set; }
            public long TotalCylinders { get; set; }
            public int TotalHeads { get; set; }
            public long TotalSectors { get; set; }
            public long TotalTracks { get; set; }
            public int TracksPerCylinder { get; set; }
        }

        /// <summary>
        /// A disk that a PE image can be written to.
        /// </summary>
        public class DeviceInfo
        {
            public int DeviceIndex { get; set; }
            public string DeviceName { get; set; }
            public string DevicePath { get; set; }
            public DiskInfo DiskInfo { get; set; }
            public long Size { get; set; }
            /// <summary>
            /// The root names of the drives on the disk, joined without a separator.
            /// </summary>
            public string PartitionsInfo { get; set; }
        }
    }
}
