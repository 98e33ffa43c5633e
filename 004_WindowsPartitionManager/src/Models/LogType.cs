namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The level of an interface log line.
    /// </summary>
    public enum LogType
    {
        Info,
        Debug,
        Warn,
        Error
    }
}
