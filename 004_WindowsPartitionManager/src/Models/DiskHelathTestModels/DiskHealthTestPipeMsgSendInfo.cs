/*
 * Wraps a DiskHealthTestOtherOpInfo as its only member, under the other_op_info name.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskHelathTestModels
{
    public class DiskHealthTestPipeMsgSendInfo
    {
        [DataMember(Name = "other_op_info")]
        public DiskHealthTestOtherOpInfo Other_op_info { get; set; }
    }
}
