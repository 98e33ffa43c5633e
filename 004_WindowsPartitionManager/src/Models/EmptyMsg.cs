using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models.RepairOemPointModels;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A notice without data of its own: the repair step it is about and how that step ended.
    /// </summary>
    public class EmptyMsg
    {
        public PartitionRepairRequestCmdType CmdRequestType { get; set; }

        public ErrorCode ErrorCode { get; set; }
    }
}
