namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Asks a process to close; CloseFromChild when a process it started asks.
    /// </summary>
    public class ForceCloseProcessInfo
    {
        public bool CloseFromChild { get; set; }
    }
}
