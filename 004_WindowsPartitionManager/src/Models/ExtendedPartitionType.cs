namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The extended file-system format a partition carries, if any.
    /// </summary>
    public enum ExtendedPartitionType
    {
        None,
        XFAT
    }
}
