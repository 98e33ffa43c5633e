namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How a partition stands for the repair menu.
    /// </summary>
    public enum RepairPartitionSymbol
    {
        OK,
        UnpairedSP,
        RawFileSystem
    }
}
