using System;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// Holds the scan result for one partition. Part_Type is a raw int code, so its meaning depends
    /// on the producer.
    /// </summary>
    public class BadSectorScanPartDataModel
    {
        private int partType;
        private string partMountPoint;
        private int badSectorCount;

        public int Part_Type
        {
            get { return partType; }
            set { partType = value; }
        }

        public string Part_MountPoint
        {
            get { return partMountPoint; }
            set { partMountPoint = value; }
        }

        /// <summary>
        /// The count is a plain int with no lower bound enforced here.
        /// </summary>
        public int BadSector_Count
        {
            get { return badSectorCount; }
            set { badSectorCount = value; }
        }

        public BadSectorScanPartDataModel()
        {
        }

        /// <summary>
        /// The result row of one area of a disk: its start and length in sectors of the given size.
        /// </summary>
        public BadSectorScanPartDataModel(int diskNumber, string mountPoint, int partitionNumber, string partitionName, ulong startSector, ulong bytesPerSector, long sectors)
        {
            DiskNumber = diskNumber;
            Part_MountPoint = mountPoint;
            PartitionNumber = partitionNumber;
            PartitionDataName = partitionName;
            StartSector = startSector;
            SectorSize = AllSectorCount = (ulong)sectors;
            Size = (long)((ulong)sectors * bytesPerSector);
        }

        /// <summary>
        /// Number of the history record the row is stored in; 0 while it is not stored.
        /// </summary>
        public int Id { get; set; }

        public int DiskNumber { get; set; }

        public int PartitionNumber { get; set; }

        public string PartitionDataName { get; set; }

        public string DiskName { get; set; }

        /// <summary>
        /// First sector of the area and its length in sectors.
        /// </summary>
        public ulong StartSector { get; set; }

        public ulong SectorSize { get; set; }

        public ulong AllSectorCount { get; set; }

        /// <summary>
        /// Length of the area in bytes.
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// Bytes of the area read, checked (read again after an error) and repaired so far.
        /// </summary>
        public ulong BytesRead { get; set; }

        public ulong BytesChecked { get; set; }

        public ulong BytesRepaired { get; set; }

        public ulong BytesProcessed { get; set; }

        public ulong BytesUnchecked { get; set; }

        public ulong SectorsDetected { get; set; }

        /// <summary>
        /// Number of blocks read; AllReadSpeed is the sum of their speeds in bytes a millisecond.
        /// </summary>
        public int PassCount { get; set; }

        public double AllReadSpeed { get; set; }

        public double Speed { get; set; }

        /// <summary>
        /// Fastest and slowest block read, in milliseconds.
        /// </summary>
        public double MinReadMill { get; set; }

        public double MaxReadMill { get; set; }

        /// <summary>
        /// Milliseconds spent reading and spent reading again to repair.
        /// </summary>
        public long MSecondRead { get; set; }

        public long MSecondRepairRead { get; set; }

        public string Result { get; set; }

        public string Violator { get; set; }

        public string RepairedData { get; set; }

        public string RepairedTime { get; set; }

        /// <summary>
        /// The disk scan the row belongs to (BadSectorScanDiskInfoModel.Data_Id).
        /// </summary>
        public string BadSectorScanDiskInfoID { get; set; }

        public DateTime ScanTime { get; set; }

        /// <summary>
        /// Counts a scanned block of the area: a block with an error is a run of bad sectors, a
        /// repaired one is read again.
        /// </summary>
        public void AddBlock(BadSectorScanBlockInfo block, ulong bytesPerSector)
        {
            ulong bytes = (ulong)block.SectorCount * bytesPerSector;
            BytesRead += bytes;
            MSecondRead += block.TimeMS;
            PassCount++;
            AllReadSpeed += block.TimeMS > 0 ? (double)bytes / block.TimeMS : 0;
            MinReadMill = PassCount == 1 ? block.TimeMS : Math.Min(MinReadMill, block.TimeMS);
            MaxReadMill = Math.Max(MaxReadMill, block.TimeMS);
            if (block.Last_error != 0)
            {
                BadSector_Count += (int)block.SectorCount;
                BytesChecked += bytes;
                if (string.Equals(block.RepairStatus, "repaired", StringComparison.OrdinalIgnoreCase))
                {
                    BytesRepaired += bytes;
                    MSecondRepairRead += block.TimeMS;
                }
            }
        }
    }
}
