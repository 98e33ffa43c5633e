using NLog;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The partition manager's log: each entry names the step it comes from and goes to the logger
    /// of its tag. The clone pages write to LogInstance.
    /// </summary>
    public static class Log
    {
        public static ILogger LogInstance { get; } = LogManager.GetLogger("Clone");

        public static void LogInfo(string message, string step = null, string tag = null)
        {
            LogManager.GetLogger(tag ?? nameof(Log)).Info("[{0}] {1}", step, message);
        }

        public static void LogError(string message, object exception, object data, string tag = null)
        {
            LogManager.GetLogger(tag ?? nameof(Log)).Error("{0} {1} {2}", message, exception, data);
        }
    }
}
