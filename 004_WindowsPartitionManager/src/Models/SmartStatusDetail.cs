/*
 * Describes a status as an integer value, a text form and an optional pass result.
 */
using System;
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class SmartStatusDetail
    {
        public int Value { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string String { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Nullable so that an unknown outcome (null) stays distinct from a failed one (false).
        /// </summary>
        public bool? Passed { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
