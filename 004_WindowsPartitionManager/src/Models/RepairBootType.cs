namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Which system a boot repair works on; External for a system on another disk.
    /// </summary>
    public enum RepairBootType
    {
        External
    }
}
