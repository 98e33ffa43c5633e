namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The views of the damaged-partition repair screen, in the order the repair goes through them.
    /// </summary>
    public enum RepairErrorPartitionViewType
    {
        None,
        SelectDevice,
        RepairForceWaitConfirmForRunning,
        RepairForceRunning,
        RepairDiskRunning,
        RepairDiskWaitingForEnd,
        RepairFaile
    }
}
