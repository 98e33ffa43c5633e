namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Asks the repair screen to let the user confirm a state of the repair.
    /// </summary>
    public class WaitConfirmDialogInfo
    {
        public enum EnumConfirmPageType
        {
            RepairProcessSelectedForInitStatus,
            WaitForRepairFailedConfirm,
            RepairProcessSelectedForRepairFail
        }

        /// <summary>
        /// Waits for the user's answer before returning; otherwise the question is only queued.
        /// </summary>
        public bool IsSyncCall { get; set; }

        public EnumConfirmPageType ConfirmPageType { get; set; }
    }
}
