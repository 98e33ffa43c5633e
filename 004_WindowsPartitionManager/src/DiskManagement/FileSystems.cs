namespace DiskManagement
{
    /// <summary>
    /// A choice of an extended partition's view: how many of its inner columns are folded away.
    /// </summary>
    public class FileSystems
    {
        public int FolderIndex { get; set; }
    }
}
