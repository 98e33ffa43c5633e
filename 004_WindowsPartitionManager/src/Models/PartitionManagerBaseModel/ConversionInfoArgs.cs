namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    /// <summary>
    /// The file system and size a partition is shown with on the page gone to.
    /// </summary>
    public class ConversionInfoArgs
    {
        public string ConversionFSTypeStr { get; set; }

        public double ConversionSize { get; set; }
    }
}
