/*
 * Plain data holder for one disk and its partitions: identity, partition table type, media kind,
 * dynamic, external and system flags, total size and volume count. It has no behaviour or
 * validation.
 */
using System;
using System.Collections.Generic;

namespace WindowsPartitionManager.Models.NamePipBaseModels
{
    public class DiskFormatConverterPipeMsgSendInfo
    {
        public string Device_id { get; set; }

        //硬盘分区表类型
        public PartitionTableType Dpt_type { get; set; }

        /// <summary>
        /// Index is a plain int with no range enforced here, so any value is accepted.
        /// </summary>
        public int Index { get; set; }

        //硬盘类型，是否为动态盘
        public bool Is_dynamic { get; set; }

        //硬盘类型，是否为外置盘
        public bool Is_external { get; set; }

        //硬盘类型，是否为系统盘
        public bool Is_system_disk { get; set; }

        //硬盘类型
        public MeidaType Media_attr { get; set; }

        //硬盘名字
        public string Name { get; set; }

        //硬盘总容量
        public long Total_size { get; set; }

        //硬盘上的卷数量
        public int Volume_number { get; set; }

        //硬盘分区表
        public List<SendInfoDiskPartitio> Partitions { get; set; }
    }
}
