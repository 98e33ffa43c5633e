/*
 * Holds polling times in minutes for short, extended and conveyance self-tests.
 */
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class AtaSelfTestPollingMinutes
    {
        public int Short { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Both int properties default to 0 when never set.
        /// </summary>
        public int Extended { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Nullable, unlike the other two, so null can mark a conveyance time that was never given,
        /// as distinct from 0.
        /// </summary>
        public int? Conveyance { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
