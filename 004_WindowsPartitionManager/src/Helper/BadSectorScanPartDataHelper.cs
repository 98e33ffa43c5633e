using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The stored results of scanned areas. Each area is one bad-sector history record of
    /// SqliteDiskHealthDataBaseManager, its part list holding just that area; the area's Id is the
    /// record's.
    /// </summary>
    public static class BadSectorScanPartDataHelper
    {
        /// <summary>
        /// Every stored record that holds an area, newest first.
        /// </summary>
        public static List<DiskBadSectorScanHistoryDataModel> SelectBadSectorScanHistoryData()
        {
            var records = SqliteDiskHealthDataBaseManager.Instance.GetBadSectorHistoryData(-1).Where(e => e.PartData != null).ToList();
            foreach (var record in records)
            {
                record.PartData.Id = record.ID;
                record.PartData.DiskName = record.PartData.DiskName ?? record.DiskModelName;
            }
            return records;
        }

        public static BadSectorScanPartDataModel SelectBadSectorScanPartDataById(long id)
        {
            return SelectBadSectorScanHistoryData().FirstOrDefault(e => e.ID == id)?.PartData;
        }

        /// <summary>
        /// The newest stored result of the partition.
        /// </summary>
        public static BadSectorScanPartDataModel SelectDiskBadSectorScanPartDataByPartition(PartitionInfo partition)
        {
            return SelectDiskBadSectorScanPartDataByDisk(partition.OwerDisk?.Index ?? -1, partition.Index);
        }

        /// <summary>
        /// The newest stored result of the disk's partition; partition 0 is the unallocated space.
        /// </summary>
        public static BadSectorScanPartDataModel SelectDiskBadSectorScanPartDataByDisk(int diskNumber, int partitionNumber)
        {
            return SelectBadSectorScanHistoryData().Select(e => e.PartData).FirstOrDefault(e => e.DiskNumber == diskNumber && e.PartitionNumber == partitionNumber);
        }

        public static bool InsertDiskBadSectorScanPartData(BadSectorScanPartDataModel part)
        {
            return SqliteDiskHealthDataBaseManager.Instance.AddBadSectorHistoryData(new DiskBadSectorScanHistoryDataModel
            {
                DiskModelName = part.DiskName ?? string.Empty,
                SerialNumber = string.Empty,
                TotalBytes = part.Size,
                ScanInterval = 1,
                Total_Count = part.BadSector_Count,
                SuccessAsPercent = part.AllSectorCount > 0 ? 100.0 * (part.AllSectorCount - (ulong)part.BadSector_Count) / part.AllSectorCount : 100.0,
                BadSectorPartsJson = JsonConvert.SerializeObject(new ObservableCollection<BadSectorScanPartDataModel> { part }),
                Scan_Time = part.ScanTime
            });
        }

        /// <summary>
        /// Replaces the stored record of the area with its new result.
        /// </summary>
        public static bool UpdateDiskBadSectorScanPartData(BadSectorScanPartDataModel part)
        {
            SqliteDiskHealthDataBaseManager.Instance.DeleteBadSectorHistoryDataById(part.Id);
            return InsertDiskBadSectorScanPartData(part);
        }

        public static bool DeleteBadSectorScanHistoryData(BadSectorScanPartDataModel part)
        {
            return SqliteDiskHealthDataBaseManager.Instance.DeleteBadSectorHistoryDataById(part.Id);
        }
    }
}
