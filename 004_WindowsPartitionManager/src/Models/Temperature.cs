/*
 * Holds a single current temperature reading.
 */
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class Temperature
    {
        /// <summary>
        /// Defaults to 0 if never set.
        /// </summary>
        public int Current { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
