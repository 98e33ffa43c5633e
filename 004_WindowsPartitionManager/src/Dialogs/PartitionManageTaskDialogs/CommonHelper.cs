using System.Threading.Tasks;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// What the partition tasks do around their request to the base library.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// The task has ended: the request it kept for its disk or partition is dropped.
        /// </summary>
        public static void FrogetTaskPartition(TaskInfo task)
        {
            PartitionTaskExtensions.Forget(task);
        }

        /// <summary>
        /// After a failed task, tells the base library to end the module's work.
        /// </summary>
        public static void ExitAllByErrorCode(ControlCmdType control, ModuleIdType module, RetErrCode code)
        {
            Common.LogManager.CommonLogger.Error($"Partition task failed: {control} {module} {code}");
            string json = new BaseLibCommunicationSendInfo<RetErrCode>(code) { Control_cmd = ControlCmdType.Destroy, Module_id = module }.Json;
            Task.Run(() => NamePipeBaseLibrary.Instance.SendMsg(json, out _));
        }

        /// <summary>
        /// Whether the code tells of a task the user stopped.
        /// </summary>
        public static bool IsFailedCodeCancelTask(FormatErrCode code)
        {
            ErrorCode error = (ErrorCode)code;
            return error == ErrorCode.Stop || error == ErrorCode.Failed_USER_EXIT || error == ErrorCode.USER_STOP
                || error == ErrorCode.User_Cancel || error == ErrorCode.WINTOGO_ERROR_USER_STOP;
        }

        /// <summary>
        /// The task code of the base library's reply.
        /// </summary>
        public static FormatErrCode GetTaskCode(BaseLibCommunicationReceiveInfo reply)
        {
            if (CommunicateBaseLib.IsSuccess(reply))
                return FormatErrCode.BaseLib_OP_Init_OK;
            return reply == null || reply.Error_code == ErrorCode.None ? FormatErrCode.BaseLib_OP_Format_Failed : (FormatErrCode)reply.Error_code;
        }
    }
}
