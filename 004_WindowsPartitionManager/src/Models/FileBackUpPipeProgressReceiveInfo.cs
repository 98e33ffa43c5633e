/*
 * Holds a backup progress report received over a pipe: bytes backed up so far and the total backup
 * size. Both are longs, so values past 2 GB fit. Each is a plain get/set over a private field.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    public class FileBackUpPipeProgressReceiveInfo
    {
        //{'current_backup_size' :0, 'total_backup_size':23485044}
        private long Current_backup_size_;
        [DataMember(Name = "current_backup_size")]
        public long Current_backup_size
        {
            get
            {
                
                return Current_backup_size_;
            }
            set
            {
                
                Current_backup_size_ = value;
            }
        }
        private long Total_backup_size_;
        [DataMember(Name = "Total_backup_size")]
        public long Total_backup_size
        {
            get
            {
               
                return Total_backup_size_;
            }
            set
            {
                
                Total_backup_size_ = value;
            }
        }

    }
}
