using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// Rules the clone pages share about the running system and error codes.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// The partition style of the system disk, from the firmware type Windows recorded at
        /// start (PEFirmwareType: 1 BIOS, so MBR; 2 UEFI, so GPT).
        /// </summary>
        public static PartitionTableType GetSrcPartionTableTypeByRegistry()
        {
            object type = System.OperatingSystem.IsWindows()
                ? Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control", "PEFirmwareType", null)
                : null;
            return type is int value && value == 2 ? PartitionTableType.GPT : PartitionTableType.MBR;
        }

        /// <summary>
        /// Success and the user's own stop or cancel are not turned into an error message.
        /// </summary>
        public static bool IsNotConvertErrorCode(ErrorCode errorCode)
        {
            return errorCode == ErrorCode.None || errorCode == ErrorCode.Stop || errorCode == ErrorCode.Failed_USER_EXIT
                || errorCode == ErrorCode.USER_STOP || errorCode == ErrorCode.User_Cancel;
        }

        /// <summary>
        /// True when one of the partitions holds Windows.
        /// </summary>
        public static bool IsOSinPartition(IEnumerable<PartitionInfo> partitions)
        {
            return partitions.Any(e => e.Is_system_partition || !string.IsNullOrEmpty(e.WindowsVersion));
        }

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
