/*
 * Restore modes: complete or partial restore, and restore or verify for one item or for all.
 */
namespace WindowsPartitionManager.Models
{
    public enum RestoreModeType
    {
        Complete,       //完整还原
        Partial,        //部分还原
        Restore,
        Verify,
        RestoreAll,
        VerifyAll,
    }
}
