/*
 * Describes one partition as a flat set of values: where it sits (device id, offset, index, mount
 * point), its total and free size, its file system and partition scheme, and several status flags.
 * With no JsonProperty attributes, Newtonsoft.Json would name each key after its C# property, for
 * example Disk_offset or Is_system_partition.
 */
using System;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.NamePipBaseModels
{
    /// <summary>
    /// 发送信息磁盘分区
    /// </summary>
    public class SendInfoDiskPartitio
    {
        private string _Device_id;

        /// <summary>
        /// 设备ID 硬盘分区中的第几块硬盘
        /// </summary>
        public string Device_id { get { return _Device_id; } set { _Device_id = value; } }

        /// <summary>
        /// Held as a long, so offsets above the int maximum of 2,147,483,647 fit without overflow.
        /// </summary>
        private long _Disk_offset;
        /// <summary>
        /// 磁盘偏移量
        /// </summary>
        public long Disk_offset { get { return _Disk_offset; } set { _Disk_offset = value; } }

        private string _Name;
        public string Name { get { return _Name; } set { _Name = value; } }


        private int _Index;
        public int Index { get { return _Index; } set { _Index = value; } }

        private FileSystemType _System_type;
        /// <summary>
        /// 起始分区类型
        /// </summary>
        public FileSystemType System_type { get { return _System_type; } set { _System_type = value; } }

        private string _Mount_point;
        public string Mount_point { get { return _Mount_point; } set { _Mount_point = value; } }

        /// <summary>
        /// Total_size and Free_size are doubles while Block_size is a long, so dividing a size by
        /// Block_size gives a fractional result unless the caller rounds it.
        /// </summary>
        private double _Total_size;
        /// <summary>
        /// 硬盘大小
        /// </summary>
        public double Total_size { get { return _Total_size; } set { _Total_size = value; } }

        private double _Free_size;
        public double Free_size { get { return _Free_size; } set { _Free_size = value; } }

        private long _Block_size;
        public long Block_size { get { return _Block_size; } set { _Block_size = value; } }

        private PartitionType _Partition_type;
        /// <summary>
        /// 分区为什么类型(GPT,MBR)
        /// </summary>
        public PartitionType Partition_type { get { return _Partition_type; } set { _Partition_type = value; } }

        /// <summary>
        /// The three boolean flags default to false, so a message that never sets them reads as not
        /// set, not a system partition and not used.
        /// </summary>
        private bool _Is_set_Vmemory;
        public bool Is_set_Vmemory { get { return _Is_set_Vmemory; } set { _Is_set_Vmemory = value; } }

        private bool _Is_system_partition;
        public bool Is_system_partition { get { return _Is_system_partition; } set { _Is_system_partition = value; } }

        private bool _Is_used_disk_id;
        public bool Is_used_disk_id { get { return _Is_used_disk_id; } set { _Is_used_disk_id = value; } }


        /// <summary>
        /// This field and Partition_type are separate values of different types; changing one does
        /// not update the other.
        /// </summary>
        private OriginPartitionType _Origin_partition_type;
        public OriginPartitionType Origin_partition_type { get { return _Origin_partition_type; } set { _Origin_partition_type = value; } }


        private BitLockerStatus _Bitlocker_status;
        public BitLockerStatus Bitlocker_status { get { return _Bitlocker_status; } set { _Bitlocker_status = value; } }
    }

}
