using NLog;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Writes the operation log: a title and the text or entry under it.
    /// </summary>
    public static class LogFileUtils
    {
        private static readonly ILogger operationLogger = LogManager.GetLogger(nameof(OperationLog));

        public static void OutputOperationLog(string text, string title, string tag = null)
        {
            operationLogger.Info("{0} {1}: {2}", tag, title, text);
        }

        public static void OutputOperationLog(OperationLog log, string title)
        {
            OutputOperationLog(log.ToString(), title);
        }
    }
}
