/*
 * Holds the immediate children of one directory in a backup preview. Subdirectories go in a list
 * of PreviewDirInfo entries and files in a separate list, matching the dirs and files keys in the
 * sample comment. Both lists stay null until assigned, so readers must allow for a missing list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    public class FilePreviewChildrensInfo
    {
        //{'dirs':[{'name':'$Recycle.Bin','path':'/$Recycle.Bin','size':0,'last_modified_time':133732144183464492}],
        //'files':[{'name':'desktop.ini','path':'/desktop.ini','size':395,'last_modified_time':133732144183464492}]}

        private List<PreviewDirInfo> Dirs_;
        [DataMember(Name = "dirs")]
        public List<PreviewDirInfo> Dirs
        {
            get
            {
               
                return Dirs_;
            }
            set
            {
                
                Dirs_ = value;
            }
        }

        private List<PreviewFileInfo> Files_;
        [DataMember(Name = "files")]
        public List<PreviewFileInfo> Files
        {
            get
            {
 
                return Files_;
            }
            set
            {
               
                Files_ = value;
            }
        }
    }
}
