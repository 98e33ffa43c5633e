namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The views of the lost-partition screen: ready to scan, the scan results, or the failure.
    /// </summary>
    public enum RepairLostViewType
    {
        Ready,
        Info,
        Fail
    }
}
