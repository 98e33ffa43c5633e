namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Stands in a preview for the entries of a folder not listed yet, so the folder shows it can
    /// be opened.
    /// </summary>
    public class VirtualChildTreeItem : DiskBase
    {
        public VirtualChildTreeItem(DiskFolder parent)
        {
            Parent = parent;
            FileName = "...";
            FullPath = System.IO.Path.Combine(parent.FullPath ?? "", FileName);
            Level = (ushort)(parent.Level + 1);
        }

        public DiskFolder Parent { get; }
    }
}
