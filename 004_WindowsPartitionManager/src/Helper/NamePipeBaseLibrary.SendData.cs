using System.Threading;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public partial class NamePipeBaseLibrary
    {
        /// <summary>
        /// Sends a request the base library answers once and gives back that reply with its data;
        /// a Fault reply, carrying the command in its data, when the base library could not be
        /// reached or did not answer.
        /// </summary>
        public BaseLibCommunicationInfo<string> SendData<T>(BaseLibCommunicationSendInfo<T> sendInfo)
        {
            BaseLibCommunicationInfo<string> reply = null;
            if (!SendMsg(sendInfo.Json, e => { reply = e; return false; }, CancellationToken.None) || reply == null)
            {
                reply = new BaseLibCommunicationInfo<string>
                {
                    Module_id = sendInfo.Module_id,
                    Status = StatusType.Fault,
                    Error_code = ErrorCode.SendMsgFailed,
                    Data = sendInfo.Control_cmd.ToString(),
                    LibReceiveState = ProtocolState.RetryMaxError
                };
            }
            return reply;
        }
    }
}
