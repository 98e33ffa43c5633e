using System;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What a page (the partition manager's task page, say) hands to the page or dialog it goes on to.
    /// </summary>
    public class PageParamInfo
    {
        public PartitionOperationType OperateType { get; set; }

        /// <summary>
        /// The disk and partition ids of a partition the operation is creating.
        /// </summary>
        public Tuple<string, string> EverNewCreatedInfo { get; set; }

        public string DiskID { get; set; }

        public FileSystemType? FileSysType { get; set; }

        /// <summary>
        /// The data of the page gone to: a PartitionInfoArgs or a DiskFunctionModule.
        /// </summary>
        public object InfoData { get; set; }

        public PartitionManagerBaseModel.ConversionInfoArgs Conversion { get; set; }

        /// <summary>
        /// The partition the opening page was working on; its ModuleID names the operation.
        /// </summary>
        public PartitionInfo Duty { get; set; }
    }
}
