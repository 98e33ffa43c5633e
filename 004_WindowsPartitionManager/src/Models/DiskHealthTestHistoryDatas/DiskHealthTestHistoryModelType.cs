/*
 * Enumerations for the disk health-test history: the window view, which data set is shown, chart
 * segments, table or line-chart display, line-chart kinds, sort order and what chart values
 * measure.
 */
namespace WindowsPartitionManager.Models.DiskHealthTestHistoryDatas
{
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
        RandomWrite,
        GaoTangePlus
    }

    public enum HistoryShowType
    {
        DataTableDetails,
        DataLineChart
    }
    /// <summary>
    /// Mixes line shapes (straight line, segments) with the series plotted: temperature stability,
    /// average and maximum, and the four read and write speeds.
    /// </summary>
    public enum LineChartType
    {
        StraightLine,
        LineSegment,
        Tem_Stability,
        Tem_Average,
        Tem_Max,
        Sequence_Read,
        Sequence_Write,
        Random_Read,
        Random_Write
    }
    public enum SortType
    {
        OrderByAsc,
        OrderByDsc
    }

    /// <summary>
    /// What the values of a history record measure.
    /// </summary>
    public enum DiskHealthChartDataType
    {
        Speed,
        Temperature
    }
}
