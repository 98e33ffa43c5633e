namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// BitLocker state of a volume; numeric on the wire (bitlocker_status).
    /// </summary>
    public enum BitLockerStatus
    {
        NotEncrypted,
        Locked,
        UNLOCK,
        UNLOCKED = UNLOCK
    }
}
