namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// The logger the managers share; NLog writes it.
    /// </summary>
    public class LogManager
    {
        public static NLog.ILogger CommonLogger { get; } = NLog.LogManager.GetLogger("Common");

        public static LogManager Instance { get; } = new LogManager();

        public NLog.ILogger GetLog()
        {
            return CommonLogger;
        }
    }
}
