namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Kind of a folder in a disk's tree.
    /// </summary>
    public enum FolderType
    {
    }
}
