namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The steps of a partition clone, in the order of the page's step list (it is indexed by
    /// these values).
    /// </summary>
    public enum PartitionCloneViewType
    {
        SourceDiskSelectView,
        TargetDiskSelectView,
        ProcessShowView
    }
}
