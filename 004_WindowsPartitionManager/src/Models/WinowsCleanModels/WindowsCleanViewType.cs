/*
 * Views of the Windows clean flow, in order from 1 for search-type selection to 5 for clean
 * success. The later names are aliases of the same views; for example, StartGarbageScanning equals
 * GarbageScaningView (2).
 */
namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public enum WindowsCleanViewType
    {
        None,
        SearchTypeSelectView,
        GarbageScaningView,
        GarbageDetailsDisplayView,
        GarbageCleaningView,
        GarbageCleanSuccessView,
        StartInitPage = SearchTypeSelectView,
        StartGarbageScanning = GarbageScaningView,
        AfterScanPage = GarbageDetailsDisplayView,
        StartCleanRubbish = GarbageCleaningView,
        AfterCleanPage = GarbageCleanSuccessView,
    }
}
