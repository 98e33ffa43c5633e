namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The kind of event a log line belongs to.
    /// </summary>
    public enum LogEventType
    {
        PerformanceMonitor
    }
}
