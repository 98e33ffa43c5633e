namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How long a debug-log line matters: for debugging, for tests, or always.
    /// </summary>
    public enum LogType
    {
        Debug,
        ForTest,
        Forever
    }
}
