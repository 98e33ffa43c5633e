// Stand-in for the outside library RegisterAndLog: its error log, written to the local log here
// (nothing is sent to the maker).
using System;

namespace RegisterAndLog
{
    public static class log
    {
        private static readonly NLog.ILogger logger = NLog.LogManager.GetLogger("RegisterAndLog");

        public static void Error(string source, Exception ex)
        {
            logger.Error(ex, source);
        }
    }
}
