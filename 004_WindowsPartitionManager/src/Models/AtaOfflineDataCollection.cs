/*
 * Holds the offline data collection state as a nested status object plus a completion time in
 * seconds, both plain settable properties.
 */
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class AtaOfflineDataCollection
    {
        public SmartStatusDetail Status { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Stays 0 until assigned, so a zero may also mean no value was set.
        /// </summary>
        public long Completion_seconds { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
