using System;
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

        /// <summary>
        /// Runs the action on each item in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}
