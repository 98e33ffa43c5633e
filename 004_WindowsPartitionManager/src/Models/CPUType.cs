namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Processor of the machine (comp_cpu).
    /// </summary>
    public enum CPUType
    {
        Unknow,
        Support,
        UnSupport
    }
}
