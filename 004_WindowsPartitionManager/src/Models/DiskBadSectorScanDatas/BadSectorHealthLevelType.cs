/*
 * Seven bad-sector health grades, from 1 for Excellent to 7 for Damaged.
 */
namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    public enum BadSectorHealthLevelType
    {
        Excellent = 1,
        Good,
        Normal,
        Fair,
        Poor,
        Serious,
        Damaged
    }
}
