/*
 * Views of a system disk backup, in order: confirm the configuration, backing up, success,
 * failure.
 */
namespace WindowsPartitionManager.Models
{
    public enum SystemDiskBackupViewType
    {
        SystemDiskBackupConfigureAscertain,
        SystemDiskBackuping,
        SystemDiskBackupSuccess,
        SystemDiskBackupFailed
    }
}
