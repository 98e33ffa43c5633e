/*
 * Groups offline data collection, self-test information and capability flags into one container,
 * with each part held as a separate nested object.
 */
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class AtaSmartData
    {
        public AtaOfflineDataCollection Offline_data_collection { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public AtaSelfTestInfo Self_test { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// All three properties are null until assigned.
        /// </summary>
        public AtaSmartCapabilities Capabilities { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
