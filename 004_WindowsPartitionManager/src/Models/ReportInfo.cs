namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// One entry of an operation report: what was done and the value it ended with.
    /// </summary>
    public class ReportInfo
    {
        public string Action { get; set; }

        public string oldCluster { get; set; }
    }
}
