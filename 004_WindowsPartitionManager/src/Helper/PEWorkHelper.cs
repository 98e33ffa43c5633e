using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The PE restore page's work: how long each stage takes, written to the log, and what a
    /// backed-up partition leaves free.
    /// </summary>
    public class PEWorkHelper
    {
        private readonly ConcurrentDictionary<string, Stopwatch> _timers = new ConcurrentDictionary<string, Stopwatch>();

        public void StartTimer(WorkInfoStaging work, WorkMainProperty property)
        {
            _timers[work.WorkNum + work.WorkName] = Stopwatch.StartNew();
            Common.LogManager.CommonLogger.Info($"{work.WorkName} started, {property.WorkDataNumValue} item(s)");
        }

        public void EndTimer(WorkInfoStaging work, WorkMainProperty property)
        {
            if (_timers.TryRemove(work.WorkNum + work.WorkName, out Stopwatch watch))
            {
                Common.LogManager.CommonLogger.Info($"{work.WorkName} ended after {watch.ElapsedMilliseconds} ms, {property.WorkDataNumValue} item(s)");
            }
        }

        /// <summary>
        /// The bytes the partition had free when it was backed up, from its stored description.
        /// </summary>
        public long GetPartitionFreeSpaceSize(string cfgData)
        {
            PreviewPartitionInfo partition = JsonConvert.DeserializeObject<PreviewPartitionInfo>(cfgData);
            return partition == null ? 0 : Math.Max(0, partition.Part_size - partition.Used_size);
        }
    }
}
