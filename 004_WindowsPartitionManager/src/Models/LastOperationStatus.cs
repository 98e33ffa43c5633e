namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What the recovery screen did last.
    /// </summary>
    public enum LastOperationStatus
    {
        NoOperation
    }
}
