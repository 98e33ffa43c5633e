using System.Collections.Generic;
using System.Linq;

namespace WindowsPartitionManager.Helper
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// True when the collection exists and holds at least one item.
        /// </summary>
        public static bool HasItem<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }
    }
}
