/*
 * Describes one partition inside a BackDiskInfo: whether it is copied sector by sector, its volume
 * path and letter, file system, BitLocker state, an integer boot type, its offset, used and total
 * size, a volume name and a Windows version string. The DataMember-marked properties are plain get
 * and set wrappers over m_ fields with no validation, so nothing ties Used_size to Total_size or
 * Offset to the disk's size. Usage and Type differ from the rest: they are auto-properties with no
 * backing m_ field and no DataMember attribute.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;


namespace WindowsPartitionManager.Models
{
    public class BackPartitionInfo
    {
        /// <summary>
        /// This flag is kept per partition, so one disk's list can mix partitions flagged for
        /// sector copy with partitions that are not.
        /// </summary>
        private Boolean m_isSectorBackup;
        private String m_volPath;
        private String m_letter;
        private FileSystemType m_filesysType;
        private BitLockerStatus m_bitlockerStatus;
        /// <summary>
        /// Unlike the file-system and BitLocker fields, this is a plain Int32 rather than an enum,
        /// so any integer is accepted.
        /// </summary>
        private Int32 m_bootType;

        /// <summary>
        /// Offset and both sizes are Int64, so values above Int32.MaxValue (2,147,483,647) fit
        /// without overflow.
        /// </summary>
        private Int64 m_offset;
        private Int64 m_usedSize;
        private Int64 m_totalSize;

        private String m_volName;
        private String m_winVer;

        [DataMember(Name = "is_sector_backup")]
        public Boolean Is_sector_backup
        {
            get { return m_isSectorBackup; }
            set { m_isSectorBackup = value; }
        }

        [DataMember(Name = "volume_path")]
        public String Volume_path
        {
            get { return m_volPath; }
            set { m_volPath = value; }
        }

        [DataMember(Name = "letter")]
        public String Letter
        {
            get { return m_letter; }
            set { m_letter = value; }
        }

        [DataMember(Name = "filesys_type")]
        public FileSystemType Filesys_type
        {
            get { return m_filesysType; }
            set { m_filesysType = value; }
        }

        [DataMember(Name = "bitlocker_status")]
        public BitLockerStatus Bitlocker_status
        {
            get { return m_bitlockerStatus; }
            set { m_bitlockerStatus = value; }
        }

        [DataMember(Name = "boot_type")]
        public Int32 Boot_type
        {
            get { return m_bootType; }
            set { m_bootType = value; }
        }

        [DataMember(Name = "offset")]
        public Int64 Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        [DataMember(Name = "used_size")]
        public Int64 Used_size
        {
            get { return m_usedSize; }
            set { m_usedSize = value; }
        }

        [DataMember(Name = "total_size")]
        public Int64 Total_size
        {
            get { return m_totalSize; }
            set { m_totalSize = value; }
        }

        [DataMember(Name = "volume_name")]
        public String Volume_name
        {
            get { return m_volName; }
            set { m_volName = value; }
        }

        [DataMember(Name = "windows_version")]
        public String Windows_version
        {
            get { return m_winVer; }
            set { m_winVer = value; }
        }

        /// <summary>
        /// What the partition serves for (an EFI system partition, ...); shown partitions leave
        /// these out.
        /// </summary>
        public BackPartitionUsage Usage { get; set; }

        public BackPartitionType Type { get; set; }
    }
}
