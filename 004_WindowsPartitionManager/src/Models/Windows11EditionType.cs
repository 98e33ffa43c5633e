namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A Windows edition as the registry names it (EditionID).
    /// </summary>
    public enum Windows11EditionType
    {
        Professional
    }
}
