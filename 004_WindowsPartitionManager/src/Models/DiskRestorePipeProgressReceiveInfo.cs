/*
 * Holds one restore progress report received over a pipe: how much has been restored so far and
 * the total to restore. Both are plain get/set properties over private long fields. Their
 * DataMember names carry the snake_case keys shown in the sample comment.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    public class DiskRestorePipeProgressReceiveInfo
    {
        //{'restore_size' :0, 'restore_total_size':23485044}
        private long Restore_size_;
        [DataMember(Name = "restore_size")]
        public long Restore_size
        {
            get
            {
                
                return Restore_size_;
            }
            set
            {
               
                Restore_size_ = value;
            }
        }
        private long Restore_total_size_;
        [DataMember(Name = "restore_total_size")]
        public long Restore_total_size
        {
            get
            {
               
                return Restore_total_size_;
            }
            set
            {
                
                Restore_total_size_ = value;
            }
        }

    }
}
