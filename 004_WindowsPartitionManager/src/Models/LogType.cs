namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How long a debug-log line matters (for debugging, for tests, or always), or the level of an
    /// interface log line.
    /// </summary>
    public enum LogType
    {
        Debug,
        ForTest,
        Forever,
        Info,
        Warn,
        Error
    }
}
