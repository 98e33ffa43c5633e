namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// State of a disk's partition table initialisation; numeric on the wire (init_state).
    /// </summary>
    public enum InitDiskTableState
    {
    }
}
