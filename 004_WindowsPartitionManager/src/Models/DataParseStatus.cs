namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where the data parsing of a disk or partition stands.
    /// </summary>
    public enum DataParseStatus
    {
        Normal
    }
}
