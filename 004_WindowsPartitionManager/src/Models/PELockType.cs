namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Whether a PE image may be used.
    /// </summary>
    public enum PELockType
    {
        UnLock,
        Lock
    }
}
