/*
 * Holds an attribute table revision number and a list of table rows.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Models
{
    public class AtaSmartAttributes
    {
        public int Revision { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Null until assigned, not an empty list, so iterating an unset instance throws.
        /// </summary>
        public List<Table> Table { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
