namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// The logger the managers share; NLog writes it.
    /// </summary>
    public class LogManager
    {
        public static NLog.ILogger CommonLogger { get; } = NLog.LogManager.GetLogger("Common");
    }
}
