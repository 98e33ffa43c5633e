using Newtonsoft.Json;
using System.Security.Principal;
using System.Windows.Annotations;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public class PipeMsg<T>
    {
        public PipeMsgCmd Cmd { get; set; }
        public T Data { get; set; }
    }

    public class PipeReturnResult<T> : PipeMsg<T>
    {
        public ErrorCode Error_code { get; set; }
        /// <summary>
        /// The helper's text for a failed command.
        /// </summary>
        public string Message { get; set; }
    }

    public class PipeRepairReturnResult<T> : PipeMsg<T>
    {
        public ErrorCode Code { get; set; }
        /// <summary>
        /// The protocol result of the message; a failed one carries no data.
        /// </summary>
        public int Result { get; set; }
        /// <summary>
        /// The protocol type: which record Data holds.
        /// </summary>
        public sbyte Type { get; set; }
    }
}
