namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How a disk stands in the system.
    /// </summary>
    public enum DiskState
    {
        OnLine,
        OutOfLine
    }
}
