namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Records how boot repairs end.
    /// </summary>
    public static class ManageLTPEHelper
    {
        /// <summary>
        /// True when the repair's code is success.
        /// </summary>
        public static bool RepairBootResult(int errorCode, string errorName)
        {
            LoggerHelper.Log.Info($"RepairBoot result {errorName} ({errorCode})");
            return errorCode == (int)ErrorCode.Success;
        }

        /// <summary>
        /// The usage statistics of the operation; they stay in the program's log.
        /// </summary>
        public static void YunYingTongJi(int operateType, string result)
        {
            LoggerHelper.Log.Info($"Statistics {operateType}: {result}");
        }
    }
}
