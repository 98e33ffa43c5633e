namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Attributes of a disk backup; numeric on the wire (backup_attr).
    /// </summary>
    public enum BackUpAttr
    {
    }
}
