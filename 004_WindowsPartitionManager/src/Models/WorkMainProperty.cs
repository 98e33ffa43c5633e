namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How much a timed work stage handles.
    /// </summary>
    public class WorkMainProperty
    {
        public long WorkDataNumValue { get; set; }
    }
}
