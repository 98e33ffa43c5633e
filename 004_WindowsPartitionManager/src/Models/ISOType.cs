namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where a PE image is listed from: the images on this computer, or the ones offered for download.
    /// </summary>
    public enum ISOType
    {
        LocalISO,
        NetISO
    }
}
