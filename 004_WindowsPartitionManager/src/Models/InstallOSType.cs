namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The system a boot entry is made for.
    /// </summary>
    public enum InstallOSType
    {
        PE70
    }
}
