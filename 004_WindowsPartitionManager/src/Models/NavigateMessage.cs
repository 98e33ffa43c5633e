namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Asks for a screen to be shown: the main page, or a view of the damaged-partition repair.
    /// </summary>
    public class NavigateMessage
    {
        public OperateType TargetType { get; set; }

        public RepairErrorPartitionViewType RepairErrorPartitionViewType { get; set; }
    }
}
