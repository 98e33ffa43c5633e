namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A step of a page's step bar seen from the step shown: before it, it, after it, or the last
    /// step that runs the operation.
    /// </summary>
    public enum PageState
    {
        Previous,
        Current,
        Next,
        Finish
    }
}
