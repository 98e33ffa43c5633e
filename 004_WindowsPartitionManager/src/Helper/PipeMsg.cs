using Newtonsoft.Json;
using System.Security.Principal;
using System.Windows.Annotations;
using WindowsPartitionManager.Models;
using static WindowsPartitionManagerTools.Common.Helpers;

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
    }

    public class PipeRepairReturnResult<T> : PipeMsg<T>
    {
        public ErrorCode Code { get; set; }
    }
}
