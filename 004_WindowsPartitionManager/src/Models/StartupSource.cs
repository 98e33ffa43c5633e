namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where a boot repair was started from.
    /// </summary>
    public enum StartupSource
    {
        Main
    }
}
