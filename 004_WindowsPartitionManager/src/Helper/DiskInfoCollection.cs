/*
 * Defines the JSON shapes the helpers exchange. The request classes DiskEnumMethod,
 * DiskExistMethod and PartitionInfoMethod are deserialized from incoming JSON, and
 * DiskReturnResult<T> is serialized back as the reply. DiskInfoCollection holds the disks and
 * volumes that the enumeration fills in.
 */
using System.Collections.ObjectModel;
using System.Management;
using NLog;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;


namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// 返回类
    /// </summary>
    public class DiskReturnResult<T>
    {
        public sbyte Cmd { get; set; }
        /// <summary>
        /// The helpers shown set this to 0 on success and -1 on failure.
        /// </summary>
        public int Code { get; set; }
        public string Msg { get; set; }
        /// <summary>
        /// This holds a DiskInfoCollection for enumeration and the string "EXIST" or "NOEXIST" for
        /// the disk existence check.
        /// </summary>
        public T Data { get; set; }
        /// <summary>
        /// The number of the enumeration that produced this result.
        /// </summary>
        public int Id { get; set; }
    }

    /// <summary>
    /// 类
    /// </summary>
    public class DiskEnumMethod
    {
        public sbyte Cmd { get; set; }
        /// <summary>
        /// A value of 0 triggers a fresh enumeration, and the value is kept in App.Type for later
        /// requests.
        /// </summary>
        public sbyte Enum_type { get; set; }
        public sbyte Serial_type { get; set; }
        /// <summary>
        /// When false, the enumeration reply's disks pass through DeepCopyDisks before they are
        /// returned.
        /// </summary>
        public bool Is_contain_lost { get; set; }
        public bool Is_contain_other { get; set; }
    }

    /// <summary>
    /// 类
    /// </summary>
    public class DiskExistMethod
    {
        public sbyte Cmd { get; set; }
        public DiskInfo Disk_info { get; set; }
    }

      /// <summary>
      /// 类
      /// </summary>
      public class PartitionInfoMethod
      {
        public sbyte Cmd { get; set; }
        public PartitionInfo Volume_info { get; set; }
      }

    /// <summary>
    /// 磁盘信息集合
    /// </summary>
    public class DiskInfoCollection
    {
        /// <summary>
        /// The shared instance lives in App.DiskInfoCollection, and both the existence check and
        /// the partition lookup search it.
        /// </summary>
        public ObservableCollection<DiskInfo> Disks { get; set; }
        public ObservableCollection<Volume> Volumes { get; set; }


    }
}
