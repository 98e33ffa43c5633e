namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// FastScan is value 0, so an unset scan type means a fast scan.
    /// </summary>
    public enum ScanType
    {
        FastScan, //快速扫描
        DeepScan,//深度扫描
        FullScan,//全盘扫描
    }
}
