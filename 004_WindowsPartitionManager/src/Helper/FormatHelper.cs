using System;
using System.Threading;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The hints an operation writes to the client log while it runs.
    /// </summary>
    public static class FormatHelper
    {
        private static readonly NLog.ILogger hintLogger = NLog.LogManager.GetLogger("Hint");

        public static void ClientHintLog(string hint, string channel = null)
        {
            hintLogger.Info("{0} {1}", channel, hint);
        }

        /// <summary>
        /// The hint with the time it was written, as the log files carry it.
        /// </summary>
        public static string LibLogFileHintFormat(string hint)
        {
            return $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {hint}";
        }
    }

    public static class FormatHelperClass
    {
        public static void ThreadSleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }
}
