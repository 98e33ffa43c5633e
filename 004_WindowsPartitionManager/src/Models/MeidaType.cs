namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Media attributes of a disk; numeric on the wire (media_attr).
    /// </summary>
    public enum MeidaType
    {
    }
}
