using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// Runs a volume task in the base library from the program itself, without the agent.
    /// </summary>
    public static class PEModuleInterface
    {
        /// <summary>
        /// Resizes or moves the partitions of the request and waits for the base library.
        /// </summary>
        public static VolumeDispatchResult VolumeDipartDispatcher(PartitionManagerResizeMovePartitionData data)
        {
            BaseLibCommunicationReceiveInfo reply = CommunicateBaseLib.SendPartitionManagerRequest(PartitionManagerRequestCmdType.ResizeOrMovePartition, new BaseLibCommunicationSendInfo<PartitionManagerResizeMovePartitionData>(data));
            return new VolumeDispatchResult { IsRunSuccess = CommunicateBaseLib.IsSuccess(reply), Reply = reply };
        }

        public class VolumeDispatchResult
        {
            public bool IsRunSuccess { get; set; }

            public BaseLibCommunicationReceiveInfo Reply { get; set; }
        }
    }
}
