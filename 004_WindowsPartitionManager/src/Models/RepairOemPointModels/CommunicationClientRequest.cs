namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    /// <summary>
    /// Requests the repair client sends to the repair helper.
    /// </summary>
    public static class CommunicationClientRequest
    {
        public enum RepairOemCommType
        {
            CmdRequestPartitionRepair,
            CmdRequestProcessWeekUp,
            ClientForceCloseRepairProcess,
            RequestContinueToDoErrorFix
        }
    }
}
