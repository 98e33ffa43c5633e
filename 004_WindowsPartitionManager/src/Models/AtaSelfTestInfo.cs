/*
 * Pairs a self-test status object with the polling times object.
 */
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class AtaSelfTestInfo
    {
        /// <summary>
        /// Both reference properties are null until assigned, so callers must check before reading
        /// nested members.
        /// </summary>
        public SmartStatusDetail Status { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public AtaSelfTestPollingMinutes Polling_minutes { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
