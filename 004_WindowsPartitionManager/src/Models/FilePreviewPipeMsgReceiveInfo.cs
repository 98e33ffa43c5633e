/*
 * Holds a preview reply received over a pipe: the directory path that was listed and a
 * FilePreviewChildrensInfo with its subdirectories and files. A listing is read through Childrens
 * and then its Dirs or Files. No field here is initialized, so each step can be null.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    public class FilePreviewPipeMsgReceiveInfo
    {
        private string Current_path_;
        [DataMember(Name = "current_path")]
        public string Current_path
        {
            get
            {
               
                return Current_path_;
            }
            set
            {
               
                Current_path_ = value;
            }
        }
        //{'dirs':[{'name':'$Recycle.Bin','path':'/$Recycle.Bin','size':0,'last_modified_time':133732144183464492}],
        //'files':[{'name':'desktop.ini','path':'/desktop.ini','size':395,'last_modified_time':133732144183464492}]}
        private FilePreviewChildrensInfo Childrens_;
        [DataMember(Name = "childrens")]
        public FilePreviewChildrensInfo Childrens
        {
            get
            {
               
                return Childrens_;
            }
            set
            {
                Childrens_ = value;
            }
        }


    }
}
