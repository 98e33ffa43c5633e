/*
 * Records SCT capability: a raw integer value plus three support flags, which this class does not
 * derive from that value.
 */
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class AtaSctCapabilities
    {
        public int Value { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Every flag starts true, so a new instance reports full support until something assigns
        /// false. An unset flag therefore cannot be told apart from a reported true.
        /// </summary>
        public bool Error_recovery_control_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Feature_control_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
        public bool Data_table_supported { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = true;
    }
}
