/*
 * Describes one directory entry in a backup preview. The four DataMember properties hold the
 * received name, size, path and modification time. ModificationTime is a DateTime view over
 * Last_modified_time, so reading or writing either one uses the same stored long. The remaining
 * properties are marked IgnoreDataMember, and this class never fills them.
 */
using System;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    public class PreviewDirInfo
    {
        //{'name':'WindowsPartitionManager.v4.5.2.8.Build.0902','path':'/磁盘备份/WindowsPartitionManager.v4.5.2.8.Build.0902',
        //'size':0,'last_modified_time':133579582124991405}

        private string Name_;
        [DataMember(Name = "name")]
        public string Name
        {
            get
            {
                
                return Name_;
            }
            set
            {
              
                Name_ = value;
            }
        }
        private long Size_;
        [DataMember(Name = "size")]
        public long Size
        {
            get
            {
                
                return Size_;
            }
            set
            {
                
                Size_ = value;
            }
        }
        private string Path_;
        [DataMember(Name = "path")]
        public string Path
        {
            get
            {
               
                return Path_;
            }
            set
            {
               
                Path_ = value;
            }
        }
        private long Last_modified_time_;
        /// <summary>
        /// A raw Windows file time; ModificationTime below is the way to read it as a DateTime.
        /// </summary>
        [DataMember(Name = "last_modified_time")]
        public long Last_modified_time
        {
            get
            {
                
                return Last_modified_time_;
            }
            set
            {
               
                Last_modified_time_ = value;
            }
        }

        /// <summary>
        /// The full name of the entry as the preview lists it.
        /// </summary>
        [IgnoreDataMember]
        public string FullName { get; set; }

        /// <summary>
        /// Last_modified_time as local time (it is a Windows file time).
        /// </summary>
        [IgnoreDataMember]
        public DateTime ModificationTime
        {
            // FromFileTime reads the value as 100-nanosecond ticks since the Windows file-time
            // epoch in UTC and returns it in local time. For example, 10,000,000 is one second
            // past the epoch. A negative value raises ArgumentOutOfRangeException.
            get { return DateTime.FromFileTime(Last_modified_time); }
            // ToFileTime converts the local DateTime to UTC ticks before storing them. A time
            // earlier than the file-time epoch raises ArgumentOutOfRangeException, and
            // Last_modified_time is then left unchanged.
            set { Last_modified_time = value.ToFileTime(); }
        }

        /// <summary>
        /// CreationTime and AccessTime start as the default DateTime and are not linked to any
        /// received key.
        /// </summary>
        [IgnoreDataMember]
        public DateTime CreationTime { get; set; }

        [IgnoreDataMember]
        public DateTime AccessTime { get; set; }
    }
}
