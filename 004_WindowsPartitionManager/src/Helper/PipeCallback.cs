using System;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The progress of the running repair: what the service reports and what this side works out
    /// go to the same callback.
    /// </summary>
    public static class PipeCallback
    {
        /// <summary>
        /// Set by the pipe client that runs the repair.
        /// </summary>
        public static Action<BaseLibCommunicationInfo<string>> RepairFileProgressCallback { get; set; }

        public static void ExecuteRepairFileProgressCallback(string progressJson)
        {
            RepairFileProgressCallback?.Invoke(new BaseLibCommunicationInfo<string> { Status = StatusType.Excuting, Data = progressJson });
        }
    }
}
