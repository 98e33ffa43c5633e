using WindowsPartitionManager.Models.DiskBadSectorScanDatas;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Starts the disk scans of the bad-sector history.
    /// </summary>
    public static class BadSectorScanDiskInfoDataHelper
    {
        /// <summary>
        /// Gives a new disk scan its id; the areas it stores carry that id.
        /// </summary>
        public static void InsertDiskBadSectorScanHistoryData(BadSectorScanDiskInfoModel diskInfo)
        {
            diskInfo.Data_Id = System.Guid.NewGuid().ToString("N");
        }
    }
}
