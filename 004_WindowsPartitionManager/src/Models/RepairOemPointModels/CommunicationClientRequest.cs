namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    /// <summary>
    /// Requests the repair client sends to the repair helper.
    /// </summary>
    public static class CommunicationClientRequest
    {
        /// <summary>
        /// Numbered apart from the repair commands, which share the command field.
        /// </summary>
        public enum RepairOemCommType
        {
            CmdRequestProcessWeekUp = 0x300,
            ClientForceCloseRepairProcess,
            RequestContinueToDoErrorFix
        }
    }
}
