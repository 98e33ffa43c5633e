/*
 * Carries the summary of a file backup received over a pipe: how many files were handled, how many
 * failed, and the paths of the failed ones. Each value is stored as given, and the counts are not
 * checked against each other or against the list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    public class FileBackUpPipeFailReceiveInfo
    {
        //{'total_files_count' : 128 , 'failed_files_count':2, 'failed_file_paths':["D:\\test_file.txt"]}

        private long Total_files_count_;
        [DataMember(Name = "total_files_count")]
        public long Total_files_count
        {
            get
            {
               
                return Total_files_count_;
            }
            set
            {
               
                Total_files_count_ = value;
            }
        }
        private long Failed_files_count_;
        [DataMember(Name = "failed_files_count")]
        public long Failed_files_count
        {
            get
            {
                
                return Failed_files_count_;
            }
            set
            {
               
                Failed_files_count_ = value;
            }
        }
        private List<string> Failed_file_paths_;
        /// <summary>
        /// Stays null until assigned, since the backing field has no initializer. Nothing here ties
        /// the list length to Failed_files_count, so readers should not assume they match.
        /// </summary>
        [DataMember(Name = "failed_file_paths")]
        public List<string> Failed_file_paths
        {
            get
            {
               
                return Failed_file_paths_;
            }
            set
            {
                
                Failed_file_paths_ = value;
            }
        }



    }
}
