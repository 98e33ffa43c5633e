/*
 * What a backup being restored holds: a disk, files or the system; None is 0.
 */
namespace WindowsPartitionManager.Models
{
    public enum RestoreBackupFileType
    {
        None,
        Disk,
        Files,
        System
    }
}
