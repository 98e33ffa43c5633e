/*
 * A plain holder for a device's name, root directory, total space as a long, and a USB flag.
 */
namespace WindowsPartitionManager.Models
{
    using System.Runtime.Serialization.Json;

    /// <summary>
    /// Json反序列化转换类
    /// </summary>
    public class DeviceInfo
    {
        public string DeviceName { get; set; }
        public string RootDirectory { get; set; }
        public long TotalSpace { get; set; }
        public bool IsUSB { get; set; }
    }
}
