namespace WindowsPartitionManager.Configs
{
    /// <summary>
    /// The one-step backup's folders.
    /// </summary>
    public static class OneStepBackupApp
    {
        /// <summary>
        /// The user-data backup folder ({userData}\UXTU\Backup\svase10); null until the one-step backup sets it.
        /// </summary>
        public static string userdata_userData;
    }
}
