namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    /// <summary>
    /// The pages of a partition task dialog that its view models go to.
    /// </summary>
    public enum PartitionManagePageType
    {
        OperateConfirm_Page,
        Operate_Progress_Page
    }
}
