namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How the system disk's boot record was set up; NonMbr when it has none.
    /// </summary>
    public enum MbrInitFlag
    {
        Mbr,
        NonMbr
    }
}
