/*
 * Hooks a TreeView's Loaded event on attach and unhooks it on detach; when the tree loads, it
 * selects the first child of the first top-level item.
 */
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    public class ExpandFirstItemBehavior : Behavior<TreeView>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Each lookup yields null when the tree is empty, when the first item has no children,
            // or when their containers are not yet generated; then nothing is selected.
            var firstItem = AssociatedObject.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
            var subItem = firstItem?.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;

            if (subItem != null)
                subItem.IsSelected = true;
        }
    }
}
