namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    /// <summary>
    /// Notices the repair client gives its own screens; they stay in this process.
    /// </summary>
    public static class CommunicationClientNotice
    {
        /// <summary>
        /// Numbered apart from the requests to the repair helper, which share the command field.
        /// </summary>
        public enum LocalCommType
        {
            LocalCmdPartitionRepairProgressInfo = 0x100,
            LocalCmdViewSwitchInfo
        }
    }
}
