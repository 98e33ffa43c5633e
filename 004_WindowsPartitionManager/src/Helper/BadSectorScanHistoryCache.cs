using System;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// A bad-sector scan: its number (taken from its start time) and when it started.
    /// </summary>
    public class BadSectorScanHistoryRow
    {
        public long ScanId { get; set; }

        public DateTime ScanTime { get; set; }
    }

    /// <summary>
    /// Remembers the newest history record stored, so that a record is stored only once.
    /// </summary>
    public class BadSectorScanHistoryCache
    {
        /// <summary>
        /// The newest record stored; null before the first.
        /// </summary>
        public BadSectorScanHistoryRow BadSectorScanHistoryMaxIDRow { get; private set; }

        /// <summary>
        /// Takes the record as the newest stored; false, and nothing changes, when it is not newer.
        /// </summary>
        public bool BadSectorScanHistoryMaxIDRow_Execute(DiskBadSectorScanHistoryDataModel record)
        {
            if (BadSectorScanHistoryMaxIDRow != null && BadSectorScanHistoryMaxIDRow.ScanId >= record.HistoryID)
            {
                return false;
            }
            BadSectorScanHistoryMaxIDRow = new BadSectorScanHistoryRow { ScanId = record.HistoryID, ScanTime = record.Scan_Time };
            return true;
        }
    }
}
