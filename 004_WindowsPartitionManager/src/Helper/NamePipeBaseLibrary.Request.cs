using System;
using Newtonsoft.Json;
using TS.Common.Core.System;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public partial class NamePipeBaseLibrary
    {
        /// <summary>
        /// Sends a request and gives back the base library's whole reply, its data as the text it
        /// came in; a reply with status Fault when the request could not be sent or answered.
        /// </summary>
        public BaseLibCommunicationInfo<string> Request<T>(BaseLibCommunicationSendInfo<T> sendInfo)
        {
            try
            {
                if (!CheckServices.CheckBaseLibrary())
                {
                    return new BaseLibCommunicationInfo<string> { Module_id = sendInfo.Module_id, Status = StatusType.Fault, Error_code = ErrorCode.CheckBaseLibraryFailed, LibReceiveState = ProtocolState.RetryMaxError };
                }
                if (!Start(sendInfo.Json, out var errcode, out _))
                {
                    return new BaseLibCommunicationInfo<string> { Module_id = sendInfo.Module_id, Status = StatusType.Fault, Error_code = errcode, LibReceiveState = ProtocolState.RetryMaxError };
                }
                return JsonConvert.DeserializeObject<BaseLibCommunicationInfo<string>>(ReadResult(30));
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex);
                return new BaseLibCommunicationInfo<string> { Module_id = sendInfo.Module_id, Status = StatusType.Fault, Error_code = ErrorCode.SendMsgFailed, LibReceiveState = ProtocolState.TimeoutRetryMaxError };
            }
            finally
            {
                Dispose();
            }
        }
    }
}
