/*
 * Garbage-clean data kinds: 1 to 3 are scan progress, data and statistics, and 5 to 7 are the
 * check and finish results; no member has 4.
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowsGarbageCleanDataType
    {
        WindowsGarbageScanProgress = 1,
        WindowsGarbageData,
        WindowsGarbageStatisticsData,
        CheckCleanProcessStateResult = 5,
        GarbageCleanFinish,
        GarbageCleaningFinish
    }
}
