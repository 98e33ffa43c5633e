using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Turns the result rows of a bad-sector scan (BadSectorScanPartDataModel) into history
    /// records and the totals of the whole scan.
    /// </summary>
    public static class PartitionRawDataHelper
    {
        /// <summary>
        /// One record a scanned area, numbered after the scan's time so that the records of a scan
        /// follow each other; the totals are those of all areas.
        /// </summary>
        public static List<DiskBadSectorScanHistoryDataModel> GetBadSectorScanHistoryData(object scanResult, out double totalReadSpeed, out ulong totalBytesRead,
            out ulong totalBytesChecked, out ulong totalBytesRepaired, out long totalMSecondRead, out long totalMSecondRepairRead)
        {
            var parts = ((IEnumerable<BadSectorScanPartDataModel>)scanResult).Where(e => e.PassCount > 0).ToList();
            totalReadSpeed = parts.Sum(e => e.AllReadSpeed);
            totalBytesRead = (ulong)parts.Sum(e => (decimal)e.BytesRead);
            totalBytesChecked = (ulong)parts.Sum(e => (decimal)e.BytesChecked);
            totalBytesRepaired = (ulong)parts.Sum(e => (decimal)e.BytesRepaired);
            totalMSecondRead = parts.Sum(e => e.MSecondRead);
            totalMSecondRepairRead = parts.Sum(e => e.MSecondRepairRead);
            return parts.Select((part, index) => new DiskBadSectorScanHistoryDataModel
            {
                HistoryID = part.ScanTime.Ticks + index,
                Scan_Time = part.ScanTime,
                DiskModelName = part.DiskName,
                BadSector_Scan_PartDatas = new ObservableCollection<BadSectorScanPartDataModel> { part }
            }).ToList();
        }

        /// <summary>
        /// The totals of the scan as shown: average read speed in MB/s, sizes in their unit, times
        /// in seconds.
        /// </summary>
        public static void GetBadSectorScanHistoryDataString(object scanResult, out string readSpeed, out string bytesRead, out string bytesChecked,
            out string bytesRepaired, out string mSecondRead, out string mSecondRepairRead)
        {
            GetBadSectorScanHistoryData(scanResult, out var speed, out var read, out var check, out var repaired, out var msRead, out var msRepairRead);
            int passes = ((IEnumerable<BadSectorScanPartDataModel>)scanResult).Sum(e => e.PassCount);
            readSpeed = (passes > 0 ? speed / passes * 1000 / (1024 * 1024) : 0).ToString("0.##") + " MB/s";
            bytesRead = SizeStringHelper.ByteToString(read, 2, SizeUnit.Auto, true);
            bytesChecked = SizeStringHelper.ByteToString(check, 2, SizeUnit.Auto, true);
            bytesRepaired = SizeStringHelper.ByteToString(repaired, 2, SizeUnit.Auto, true);
            mSecondRead = (msRead / 1000.0).ToString("0.#") + " s";
            mSecondRepairRead = (msRepairRead / 1000.0).ToString("0.#") + " s";
        }
    }
}
