namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Whether a disk supports a checked attribute.
    /// </summary>
    public enum AttributeSupportType
    {
        Unknow,
        Support,
        UnSupport
    }
}
