namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    /// <summary>
    /// Notices the repair helper sends while it works.
    /// </summary>
    public static class CommunicationServerNotice
    {
        public enum ServerNoticeType
        {
            RepairInspectProgress = 0x200,
            RepairInspectWeekUp,
            RepairViewSwitchInfo
        }
    }
}
