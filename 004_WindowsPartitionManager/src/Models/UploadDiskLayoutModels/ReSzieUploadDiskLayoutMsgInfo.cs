/*
 * Message carrying a single disk path string; the path is null until a caller assigns it.
 */
using Newtonsoft.Json;
using System;using System.Runtime.Serialization;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.UploadDiskLayoutModels
{
    public class  ReSzieUploadDiskLayoutMsgInfo
    {
        [DataMember(Name = "disk_path")]
        public string Disk_path
        {
            get;
            set;
        }
    }
}
