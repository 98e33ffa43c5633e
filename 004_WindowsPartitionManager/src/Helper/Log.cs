using NLog;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The log the clone pages write to.
    /// </summary>
    public static class Log
    {
        public static ILogger LogInstance { get; } = LogManager.GetLogger("Clone");
    }
}
