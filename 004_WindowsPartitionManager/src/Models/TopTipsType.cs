/*
 * Top tip kinds stored in a byte, running from None at 0 to Operating at 8.
 */
namespace WindowsPartitionManager.Models
{
    public enum TopTipsType : byte
    {
        None,
        Start,
        RefreshDisk,
        RepairTargetBoot,
        RepairAutoMount,
        DecryptLock,
        DiskOnline,
        CheckPartition,
        Operating
    }
}
