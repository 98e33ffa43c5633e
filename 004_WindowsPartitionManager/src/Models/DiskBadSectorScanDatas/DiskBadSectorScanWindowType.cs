/*
 * Which view the bad-sector scan window shows, including the empty-history and no-disk views.
 */
namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    public enum DiskBadSectorScanWindowType
    {
        DiskBadSectorScanMain,
        DiskBadSectorScanHistory,
        ScanHistoryDataNull,
        BadSectorScanWithOutDisk
    }
}
