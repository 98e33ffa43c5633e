namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    /// <summary>
    /// What brought a task dialog to the view it shows.
    /// </summary>
    public enum PartitionManagerViewSource
    {
        OperateCompleted
    }
}
