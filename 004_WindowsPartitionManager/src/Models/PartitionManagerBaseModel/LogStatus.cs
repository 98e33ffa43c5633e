namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    /// <summary>
    /// The kind of a progress log line of a partition task.
    /// </summary>
    public enum LogStatus
    {
        Msg_Success,
        Msg_Cancel
    }
}
