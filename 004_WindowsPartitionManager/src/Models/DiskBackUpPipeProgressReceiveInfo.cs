/*
 * Holds a progress report: a backup size plus the letter and offset of a failed partition. Fields
 * start at their defaults, so a report that records no failure leaves the letter null and the
 * offset zero.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;


namespace WindowsPartitionManager.Models
{
    public class DiskBackUpPipeProgressReceiveInfo
    {
        private Int64 m_backupSize;

        private String m_failedLetter;
        private Int64 m_failedOffset;

        [DataMember(Name = "backup_size")]
        public Int64 Backup_size
        {
            get { return m_backupSize; }
            set { m_backupSize = value; }
        }

        [DataMember(Name = "failed_part_letter")]
        public String Failed_part_letter
        {
            get { return m_failedLetter; }
            set { m_failedLetter = value; }
        }

        [DataMember(Name = "failed_part_offset")]
        public Int64 failed_part_offset
        {
            get { return m_failedOffset; }
            set { m_failedOffset = value; }
        }
    }
}
