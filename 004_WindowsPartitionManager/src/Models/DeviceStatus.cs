namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The device change a WM_DEVICECHANGE message reports (arrival or removal).
    /// </summary>
    public enum DeviceStatus
    {
    }
}
