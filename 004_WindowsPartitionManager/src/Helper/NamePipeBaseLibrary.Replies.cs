using System;
using System.Threading;
using Newtonsoft.Json;
using TS.Common.Core.System;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Requests the base library answers with several replies, as the junk scan and clean do: their
    /// progress and data come before the last reply.
    /// </summary>
    public partial class NamePipeBaseLibrary
    {
        /// <summary>
        /// Sends the request and hands each reply to onReply until it returns false (the last reply)
        /// or the token is cancelled. False when the base library could not be reached or stopped
        /// answering, or the token ended the exchange.
        /// </summary>
        public bool SendMsg(string json, Func<BaseLibCommunicationInfo<string>, bool> onReply, CancellationToken token)
        {
            try
            {
                if (!CheckServices.CheckBaseLibrary() || !Start(json, out _, out _))
                {
                    return false;
                }
                while (!token.IsCancellationRequested)
                {
                    if (!onReply(JsonConvert.DeserializeObject<BaseLibCommunicationInfo<string>>(ReadResult(30))))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex);
                return false;
            }
            finally
            {
                Dispose();
            }
        }
    }
}
