using System.Windows;
using System.Windows.Media;

namespace WindowsPartitionManager.Behaviors
{
    public static partial class TreeViewBehavior
    {
        /// <summary>
        /// The first visual descendant of type T, depth first, or null.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
