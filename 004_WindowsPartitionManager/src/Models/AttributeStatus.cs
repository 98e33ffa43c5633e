namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Health state of a SMART attribute.
    /// </summary>
    public enum AttributeStatus
    {
    }
}
