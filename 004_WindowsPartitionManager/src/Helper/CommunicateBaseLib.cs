using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The partition tasks' requests to the base library (NamePipeBaseLibrary).
    /// </summary>
    public static class CommunicateBaseLib
    {
        /// <summary>
        /// Sends the request as the given partition-manager command on a worker thread, and hands
        /// the reply to the callback on the caller's thread (its synchronization context).
        /// </summary>
        public static Task SendPartitionManagerRequest<T>(PartitionManagerRequestCmdType cmd, BaseLibCommunicationSendInfo<T> sendInfo, Action<BaseLibCommunicationReceiveInfo> callback)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            return Task.Run(() => SendPartitionManagerRequest(cmd, sendInfo)).ContinueWith(t =>
            {
                if (context != null)
                    context.Post(_ => callback?.Invoke(t.Result), null);
                else
                    callback?.Invoke(t.Result);
            });
        }

        /// <summary>
        /// Sends the request and waits for the reply.
        /// </summary>
        public static BaseLibCommunicationReceiveInfo SendPartitionManagerRequest<T>(PartitionManagerRequestCmdType cmd, BaseLibCommunicationSendInfo<T> sendInfo)
        {
            sendInfo.Request_cmd = (int)cmd;
            sendInfo.Control_cmd = ControlCmdType.BaseLib_Partition_Manage_Task;
            sendInfo.Has_data = sendInfo.Data != null;
            sendInfo.Data_size = sendInfo.Has_data ? Encoding.UTF8.GetByteCount(JsonConvert.SerializeObject(sendInfo.Data)) : 0;
            NamePipeBaseLibrary.Instance.SendMsg(sendInfo.Json, out BaseLibCommunicationReceiveInfo result);
            return result;
        }

        /// <summary>
        /// Whether the reply tells of a task that ended well.
        /// </summary>
        public static bool IsSuccess(BaseLibCommunicationReceiveInfo result)
        {
            return result != null && result.Status != StatusType.Fault && result.Error_code == ErrorCode.None
                && result.ExitCode == ExitCodeDefine.Success;
        }

        /// <summary>
        /// The data the reply carries.
        /// </summary>
        public static T GetData<T>(BaseLibCommunicationReceiveInfo result)
        {
            return string.IsNullOrEmpty(result?.ReceiveMessage) ? default(T)
                : JsonConvert.DeserializeObject<BaseLibCommunicationInfo<T>>(result.ReceiveMessage).Data;
        }
    }
}
