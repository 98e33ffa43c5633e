/*
 * Holds the description of one disk for a backup: its path, sector size, total size,
 * partition-table type, identifying strings, a 32-bit signature and the list of its partitions as
 * BackPartitionInfo objects. Each field is read and written only through a matching property with
 * no checks, so any value, including null strings, negative sizes or an empty list, is stored and
 * returned unchanged. DiskBackUpPipeMsgSendInfo nests these objects in its own list, so a message
 * tree runs from message to disks to partitions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;


namespace WindowsPartitionManager.Models
{
    public class BackDiskInfo
    {
        private String m_diskPath;
        private Int32 m_sectorSize;
        private Int64 m_totalBytes;
        private PartitionTableType m_dptType;
        private String m_diskName;

        private String m_vendor;
        private String m_serialNo;
        private String m_model;
        private String m_uuid;

        private UInt32 m_signature;

        /// <summary>
        /// This field has no initializer, so Part_infos returns null until a list is assigned, and
        /// code that iterates it must set it first or check for null.
        /// </summary>
        private List<BackPartitionInfo> m_partInfos;


        /// <summary>
        /// Each property name copies its DataMember name with the first letter capitalised, while
        /// the backing field keeps its own m_ name.
        /// </summary>
        [DataMember(Name = "disk_path")]
        public String Disk_path
        {
            get { return m_diskPath; }
            set { m_diskPath = value; }
        }

        [DataMember(Name = "sector_size")]
        public Int32 Sector_size
        {
            get { return m_sectorSize; }
            set { m_sectorSize = value; }
        }

        [DataMember(Name = "total_bytes")]
        public Int64 Total_bytes
        {
            get { return m_totalBytes; }
            set { m_totalBytes = value; }
        }

        [DataMember(Name = "dpt_type")]
        public PartitionTableType Dpt_type
        {
            get { return m_dptType; }
            set { m_dptType = value; }
        }

        [DataMember(Name = "disk_name")]
        public String Disk_name
        {
            get { return m_diskName; }
            set { m_diskName = value; }
        }

        [DataMember(Name = "vendor")]
        public String Vendor
        {
            get { return m_vendor; }
            set { m_vendor = value; }
        }

        [DataMember(Name = "serial_number")]
        public String Serial_number
        {
            get { return m_serialNo; }
            set { m_serialNo = value; }
        }

        [DataMember(Name = "model")]
        public String Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        [DataMember(Name = "uuid")]
        public String Uuid
        {
            get { return m_uuid; }
            set { m_uuid = value; }
        }

        [DataMember(Name = "signature")]
        public UInt32 Signature
        {
            get { return m_signature; }
            set { m_signature = value; }
        }

        [DataMember(Name = "part_infos")]
        public List<BackPartitionInfo> Part_infos
        {
            get { return m_partInfos; }
            set { m_partInfos = value; }
        }
    }
}
