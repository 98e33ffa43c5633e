namespace WindowsPartitionManager.Models.DiskHealthTestHistoryDatas
{
    /// <summary>
    /// DiskHealthTestMain is value 0 and is the default view.
    /// </summary>
    public enum DiskHealthWindowType
    {
        DiskHealthTestMain,
        DiskHealthTestHistory,
        TestHistoryDataNull
    }
    public enum HealthDataType
    {
        HealthTestData,
        BadSectorScanData
    }
    public enum HistoryChartSegmentType
    {
        UnStability,
        Temperature,
        SequenceRead,
        SequenceWrite,
        RandomRead,
        RandomWrite
    }

    public enum HistoryShowType
    {
        DataTableDetails,
        DataLineChart
    }
    public enum LineChartType
    {
        StraightLine,
        LineSegment
    }
    /// <summary>
    /// OrderByAsc is value 0, so an unset sort order is ascending.
    /// </summary>
    public enum SortType
    {
        OrderByAsc,
        OrderByDsc
    }
}
