namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The PE screens' debug log, written to the program's log.
    /// </summary>
    public class DebugLog
    {
        private static readonly NLog.ILogger logger = NLog.LogManager.GetLogger("PE");

        public static DebugLog Instance { get; } = new DebugLog();

        public void WriteLogLine(string text, Models.LogType type = Models.LogType.Debug)
        {
            switch (type)
            {
                case Models.LogType.Forever:
                    logger.Info(text);
                    break;
                case Models.LogType.ForTest:
                    logger.Trace(text);
                    break;
                default:
                    logger.Debug(text);
                    break;
            }
        }
    }
}
