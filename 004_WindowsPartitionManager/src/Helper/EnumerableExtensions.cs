using System.Collections.Generic;

namespace WindowsPartitionManager.Helper
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True for a null or empty sequence.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !System.Linq.Enumerable.Any(source);
        }

        /// <summary>
        /// 对列表进行分批处理，
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">源列表</param>
        /// <param name="batchSize">批大小</param>
        /// <returns></returns>
        public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int batchSize)
        {
            // Batches share one enumerator, so each batch must be fully iterated before the next
            // is requested; skipping one makes the next batch resume mid-way.
            using (var enumerator = source.GetEnumerator())
                while (enumerator.MoveNext())
                    yield return YieldBatchElements(enumerator, batchSize - 1);
        }

        public static void ForEach<T>(this IEnumerable<T> source, System.Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// The first item that matches, or the default when none does.
        /// </summary>
        public static T Find<T>(this System.Collections.ObjectModel.Collection<T> items, System.Predicate<T> match)
        {
            foreach (T item in items)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Empties the list of entities.
        /// </summary>
        public static void ClearEitityList<T>(this ICollection<T> list)
        {
            list.Clear();
        }

        /// <summary>
        /// Yields the current element and then up to batchSize more; with 3 passed in, a batch
        /// holds at most 4 items.
        /// </summary>
        private static IEnumerable<T> YieldBatchElements<T>(IEnumerator<T> source, int batchSize)
        {
            yield return source.Current;
            for (int i = 0; i < batchSize && source.MoveNext(); i++)
                yield return source.Current;
        }
    }
}
