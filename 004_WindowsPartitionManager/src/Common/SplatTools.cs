using System;

namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// Records an exception that was caught and let pass; the crash-report service is a host, so it
    /// goes to the log.
    /// </summary>
    public static class SplatTools
    {
        public static void Track(Exception exception)
        {
            LogManager.CommonLogger.Error(exception);
        }
    }
}
