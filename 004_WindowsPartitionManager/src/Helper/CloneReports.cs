using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    // The reports the clone pages send to the maker's report, feedback and agent services. Those
    // services are not part of this program: each report is written to the local log only.

    public static class AgentSupportHelper
    {
        public static void SendUserOperateMsg(UserOperateMsgType operate)
        {
            Log.LogInstance.Info("User operation: {0}", operate);
        }
    }

    public static class SendDataByCapitalBaseTypeEnum
    {
        public static void MirgrateFail(object selectEntity, string reason, PartitionInfo source, PartitionInfo target)
        {
            Log.LogInstance.Info("Migration failed ({0}): {1} -> {2}, {3}", reason, source?.Mount_point, target?.Mount_point, JsonConvert.SerializeObject(selectEntity));
        }
    }

    public static class Feedback_BL
    {
        public static void AutoPushLogToServer(string reportId, bool succeeded, bool isManual, int source)
        {
            Log.LogInstance.Info("Operation log {0}: succeeded {1}, manual {2}, from {3}", reportId, succeeded, isManual, source);
        }
    }

    public static class CloneHelper
    {
        /// <summary>
        /// Notes a clone that copied less than it had to.
        /// </summary>
        public static void HIntFailOp(long copiedBytes, double totalBytes)
        {
            if (copiedBytes < totalBytes)
            {
                Log.LogInstance.Info("Clone stopped at {0} of {1} bytes", copiedBytes, totalBytes);
            }
        }
    }

    public static class CommonServiceInfo
    {
        public static void ResetPassBoxData()
        {
            Log.LogInstance.Debug("Report data reset");
        }

        public static void ToPollAngencyUpdate_BL(bool succeeded, bool isFinished, object selectEntity, string source, string target)
        {
            Log.LogInstance.Info("Operation update: succeeded {0}, finished {1}, {2}, {3} -> {4}", succeeded, isFinished, JsonConvert.SerializeObject(selectEntity), source, target);
        }
    }

    public static class UpdateHardWareHelper
    {
        public enum IndexType
        {
            CloneDisPart
        }
    }

    public static class ReportMachineInfo
    {
        public static void Uping(bool isError, int index, string message, string data, string extra, string source)
        {
            Log.LogInstance.Info("Machine report {0} ({1}, error {2}): {3} {4} {5}", index, source, isError, message, data, extra);
        }
    }

    public static class CmpLogHelper
    {
        public static void LogDrivertLetter(LogType type, string source, bool isReleased, string message)
        {
            LogInfo.UILog(type, "drive letter " + (isReleased ? "released: " : "taken: ") + message, source);
        }

        public static void LogUIStart(LogType type, string source)
        {
            LogInfo.UILog(type, "start", source);
        }
    }
}
