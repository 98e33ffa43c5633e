using System;
using WindowsPartitionManager.Models;
using static WindowsPartitionManager.Models.RepairOemPointModels.CommunicationClientNotice;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The repair screens' link to the repair helper: requests go to the base library, which
    /// answers each; notices for this side's own screens (LocalCommType) go to the listeners here.
    /// </summary>
    public class CommunicationClient
    {
        public static CommunicationClient Instance { get; } = new CommunicationClient();

        /// <summary>
        /// A local notice: its command and its data.
        /// </summary>
        public event Action<int, object> Received;

        public BaseLibCommunicationReceiveInfo SendRequest<T>(BaseLibCommunicationSendInfo<T> request)
        {
            if (Enum.IsDefined(typeof(LocalCommType), request.Request_cmd))
            {
                Received?.Invoke(request.Request_cmd, request.Data);
                return new BaseLibCommunicationReceiveInfo { Request_cmd = request.Request_cmd, Status = StatusType.Finish, ExitCode = ExitCodeDefine.Success };
            }
            NamePipeBaseLibrary.Instance.SendMsg(request.Json, out BaseLibCommunicationReceiveInfo result);
            return result;
        }
    }
}
