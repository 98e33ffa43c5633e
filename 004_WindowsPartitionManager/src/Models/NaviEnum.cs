namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The pages the partition manager's task page goes on to.
    /// </summary>
    public enum NaviEnum
    {
        MainPage,
        SinglePartResizePage,
        StabilityTestPage,
        SectorScanPage
    }
}
