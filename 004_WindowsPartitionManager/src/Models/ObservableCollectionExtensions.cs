using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WindowsPartitionManager.Models
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// A new collection holding the items, in their order.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}
