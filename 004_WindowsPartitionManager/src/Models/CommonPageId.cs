namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Numbers of the pages that report under a page id.
    /// </summary>
    public enum CommonPageId
    {
        CloneDisk = 1
    }
}
