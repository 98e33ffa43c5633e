namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A partition clone as the partition helper runs it.
    /// </summary>
    public class ProcessInfo
    {
        public Helper.PartitionCloneMsg StartInfo { get; set; }
    }
}
