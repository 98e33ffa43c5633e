/*
 * Pairs a volume identifier string with a compressed size held as a 64-bit integer, with no logic
 * of its own.
 */
namespace WindowsPartitionManager.Models
{
    using System.Runtime.CompilerServices;
    
    public class CompressSizeInfo
    {
        public string Volume_id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public long Compress_size { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
