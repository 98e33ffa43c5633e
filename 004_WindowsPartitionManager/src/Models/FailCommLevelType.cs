namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How a failure is reported: as the user stopping the work.
    /// </summary>
    public enum FailCommLevelType
    {
        UserCancel
    }
}
