namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A stage of the work that is timed.
    /// </summary>
    public class WorkInfoStaging
    {
        public WorkNumType WorkNum { get; set; }

        public string WorkName { get; set; }
    }
}
