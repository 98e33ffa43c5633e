/*
 * Tip kinds stored in a byte, running from None at 0 to PreviewFolder at 7.
 */
namespace WindowsPartitionManager.Models
{
    public enum TipsType : byte
    {
        None,
        OpenBitLock,
        QueryDisk,
        RestoreBackup,
        PEBurn,
        PEBurnCompleted,
        PreviewPEGuide,
        PreviewFolder
    }
}
