using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class SettingInfo
    {
        /// <summary>
        /// A PE made to restore a backup names the backup in its description; such a run restores.
        /// </summary>
        public static WizardMode WizardMode
        {
            get { return string.IsNullOrEmpty(PEConfigHelper.PEConfig?.BackupFilePath) ? WizardMode.Normal : WizardMode.BackupRestore; }
        }
    }
}
