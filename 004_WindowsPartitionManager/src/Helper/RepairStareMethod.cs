/*
 * Carries the parameters of a scan request passed to NamedPipeDiskRepair.Start: a one-byte
 * command, a disk id, the regions to scan, a scan mode and an unallocated flag.
 */
using System.Collections.Generic;

namespace WindowsPartitionManager.Helper
{
    public class RepairStareMethod
    {
        sbyte _cmd;

        bool _is_unllocated;

        string _disk_id;

        /// <summary>
        /// Each entry gives a start offset and a length. The list is null until it is assigned.
        /// </summary>
        List<ScanPartition> _scan_partition;

        /// <summary>
        /// According to its doc comment, 1 selects the quick scan. This class does not interpret
        /// any other value.
        /// </summary>
        int _scan;

        /// <summary>
        /// 磁盘命令码，共1个字节
        /// </summary>
        public sbyte Cmd
        {
            get
            {
                return _cmd;
            }

            set
            {
                _cmd = value;
            }
        }

        public bool Is_unllocated
        {
            get
            {
                return _is_unllocated;
            }

            set
            {
                _is_unllocated = value;
            }
        }

        /// <summary>
        /// 磁盘id
        /// </summary>
        public string Disk_id
        {
            get
            {
                return _disk_id;
            }

            set
            {
                _disk_id = value;
            }
        }

        /// <summary>
        /// 需要扫描的分区列表
        /// </summary>
        public List<ScanPartition> Scan_partition
        {
            get
            {
                return _scan_partition;
            }

            set
            {
                _scan_partition = value;
            }
        }

        /// <summary>
        /// 扫描方式,1.快速
        /// </summary>
        public int Scan
        {
            get
            {
                return _scan;
            }

            set
            {
                _scan = value;
            }
        }
    }
}
