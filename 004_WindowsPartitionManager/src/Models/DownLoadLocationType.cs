namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where a PE image is: only on the net, on this computer, or in the download folder.
    /// </summary>
    public enum DownLoadLocationType
    {
        Net,
        Local,
        DownLoad
    }
}
