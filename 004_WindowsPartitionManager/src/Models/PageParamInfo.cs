namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What a page hands to the page it opens.
    /// </summary>
    public class PageParamInfo
    {
        /// <summary>
        /// The partition the opening page was working on; its ModuleID names the operation.
        /// </summary>
        public PartitionInfo Duty { get; set; }
    }
}
