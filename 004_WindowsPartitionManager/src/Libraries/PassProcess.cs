using System;
using System.Collections.Generic;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Libraries
{
    /// <summary>
    /// The record of the clone runs: what each run was asked to do and when it started.
    /// </summary>
    public static class PassProcess
    {
        public static DateTime LastStart { get; private set; }

        /// <summary>
        /// Records a new run with the lines that describe it.
        /// </summary>
        public static void NewFunction(List<string> lines)
        {
            Log.LogInstance.Info("Clone run: {0}", string.Join(" | ", lines));
        }

        public static void RecordProcessStart()
        {
            LastStart = DateTime.Now;
            Log.LogInstance.Info("Clone run ended its copy at {0}", LastStart);
        }
    }
}
