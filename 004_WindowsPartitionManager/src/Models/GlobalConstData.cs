namespace WindowsPartitionManager.Models
{
    public static class GlobalConstData
    {
        /// <summary>
        /// The configuration file in a backup folder.
        /// </summary>
        public const string BackupCfgFileName = "BackupConfig.json";
    }
}
