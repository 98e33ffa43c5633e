namespace WindowsPartitionManager.Models.DiskManagerBaseModel
{
    /// <summary>
    /// The disk a disk function page works on.
    /// </summary>
    public class DiskFunctionModule
    {
        public DiskGaContext DiskData { get; set; }
    }
}
