namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How far the deletion of a PE image has come.
    /// </summary>
    public enum DeleteModeType
    {
        None,
        Pending,
        Deleting,
        Finish
    }
}
