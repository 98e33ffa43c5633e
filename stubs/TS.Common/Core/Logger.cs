// Stand-in for TS.Common's TS.Common.Core.System.Logger: the lines go to the trace listeners.
using System;
using System.Diagnostics;

namespace TS.Common.Core.System
{
    public static class Logger
    {
        public static void WriteLine(string text, bool w_log = true)
        {
            if (w_log)
            {
                Trace.WriteLine(text);
            }
        }

        public static void WriteLine(Exception exception)
        {
            Trace.WriteLine(exception);
        }
    }
}
