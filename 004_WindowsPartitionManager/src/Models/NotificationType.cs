namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Kind of a notification.
    /// </summary>
    public enum NotificationType
    {
        Success,
        Error,
        Info
    }
}
