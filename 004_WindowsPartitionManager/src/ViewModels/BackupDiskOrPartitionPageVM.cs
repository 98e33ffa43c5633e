using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that backs up a disk or partitions: the chosen disk, or only its chosen partition,
    /// goes to the backup agent as the system backup does.
    /// </summary>
    public class BackupDiskOrPartitionPageVM : BackupSystemPageVM
    {
        protected override BackupTaskType TaskType => BackupTaskType.UserCustomBackup;

        protected override void OnUpdateDiskInfo()
        {
            // The disks are read on the first load; the target follows the lettered partition
            // with the most free space.
            HardwareHelper.ReadDisksIfNone();
            SetPath(TargetDisk);
        }

        protected override void OnDiskSelected(object obj)
        {
            CurrentDisk = obj as DiskInfo;
            CurrentPartition = null;
        }

        protected override void OnPartitionSelected(object obj)
        {
            CurrentPartition = obj as PartitionInfo;
        }

        protected override void BackupSettingsToBackupWorkFlow()
        {
            BackupWorkFlow.SetDiskPartDiskBackup(ToBackDiskInfo(CurrentDisk, e => CurrentPartition == null || e == CurrentPartition));
        }
    }
}
