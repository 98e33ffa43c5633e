namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Device kind of a disk; numeric on the wire (device_type).
    /// </summary>
    public enum DeviceType
    {
    }
}
