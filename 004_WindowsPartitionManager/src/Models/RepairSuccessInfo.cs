namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What a finished partition repair hands to the step after it.
    /// </summary>
    public class RepairSuccessInfo
    {
        public static RepairSuccessInfo Instance { get; } = new RepairSuccessInfo();

        /// <summary>
        /// The number of the repaired partition the work continues with.
        /// </summary>
        public int IdForContinue { get; set; }
    }
}
