using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Managers
{
    /// <summary>
    /// The arguments of the backup or restore run now under way.
    /// </summary>
    public class AutomateManager
    {
        public static AutomateManager Current { get; } = new AutomateManager();

        public BackupOperateArgsModel BackupOperateArgsModel { get; set; } = new BackupOperateArgsModel();

        public RestoreOperateArgsModel RestoreOperateArgsModel { get; set; } = new RestoreOperateArgsModel();
    }
}
