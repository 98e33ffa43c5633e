using System.IO;
using System.Linq;
using WindowsPartitionManager.Configs;
using WindowsPartitionManager.Managers;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The one-step backup's own data (the live CD's task folders).
    /// </summary>
    public class BackupData
    {
        private static readonly BackupData instance = new BackupData();

        public static BackupData GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The one-step backup's folder; empty until the one-step backup sets it.
        /// </summary>
        public static string GetOneStepBackupFolder()
        {
            return OneStepBackupApp.userdata_userData ?? string.Empty;
        }

        /// <summary>
        /// Removes the one-step backup's task folders whose task is no longer in the task list.
        /// </summary>
        public void DeleteOneStepBackupTask()
        {
            string root = GetOneStepBackupFolder();
            if (!Directory.Exists(root))
            {
                return;
            }
            foreach (string folder in Directory.GetDirectories(root))
            {
                if (!BackupTaskManager.Instance.BackupTasks.Any(e => e.BackupTask_Guid == Path.GetFileName(folder)))
                {
                    TS.Common.DirectoryNoException.DeleteDirectory(folder);
                }
            }
        }
    }
}
