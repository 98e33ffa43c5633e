namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Whether the content of a found volume can be kept when it is recovered; UNKNOWN until it was checked.
    /// </summary>
    public enum CanBeRecovered
    {
        UNKNOWN,
        YES,
        NO
    }
}
