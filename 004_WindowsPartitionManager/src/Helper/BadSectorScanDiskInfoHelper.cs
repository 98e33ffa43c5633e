using System.Linq;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The disk scans of the bad-sector history: the areas stored by one scan carry the scan's
    /// id (BadSectorScanPartDataModel.BadSectorScanDiskInfoID). A request runs its steps and keeps
    /// the disk scan they selected in Data.
    /// </summary>
    public class BadSectorScanDiskInfoHelper
    {
        public static BadSectorScanDiskInfoHelper Instance { get; } = new BadSectorScanDiskInfoHelper();

        /// <summary>
        /// The disk scan the last request selected; null when none.
        /// </summary>
        public BadSectorScanDiskInfoModel Data { get; private set; }

        public BadSectorScanDiskInfoHelper StartReq(System.Action<BadSectorScanDiskInfoHelper> request, string tag)
        {
            lock (this)
            {
                Data = null;
                request(this);
                return this;
            }
        }

        /// <summary>
        /// Selects the newest disk scan.
        /// </summary>
        public void SelectByTime()
        {
            var newest = BadSectorScanPartDataHelper.SelectBadSectorScanHistoryData().FirstOrDefault();
            Data = newest == null ? null : new BadSectorScanDiskInfoModel
            {
                Data_Id = newest.PartData.BadSectorScanDiskInfoID,
                DiskID = newest.PartData.DiskNumber,
                Disk_Name = newest.PartData.DiskName,
                ScanDate = newest.Scan_Time
            };
        }

        /// <summary>
        /// Deletes the stored areas of the disk scan.
        /// </summary>
        public void DeleteByDiskID(string dataId)
        {
            foreach (var record in BadSectorScanPartDataHelper.SelectBadSectorScanHistoryData().Where(e => e.PartData.BadSectorScanDiskInfoID == dataId))
            {
                BadSectorScanPartDataHelper.DeleteBadSectorScanHistoryData(record.PartData);
            }
        }
    }
}
