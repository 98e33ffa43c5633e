using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// Tree view behavior.
    /// </summary>
    public static partial class TreeViewBehavior
    {
        /// <summary>
        /// The scroll to node property.
        /// </summary>
        public static readonly DependencyProperty ScrollToNodeProperty = DependencyProperty.RegisterAttached("ScrollToNode", typeof(object), typeof(TreeViewBehavior), new PropertyMetadata(null, new PropertyChangedCallback(OnScrollToNodePropertyChanged)));
        /// <summary>
        /// Sets the scroll to node.
        /// </summary>
        /// <param name="element">Element.</param>
        /// <param name="value">Value.</param>
        public static void SetScrollToNode(TreeView element, object value)
        {
            if (element != null)
            {
                element.SetValue(ScrollToNodeProperty, value);
            }
        }
        /// <summary>
        /// Raises the scroll to node property changed event.
        /// </summary>
        /// <param name="d">D.</param>
        /// <param name="e">E.</param>
        private static void OnScrollToNodePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TreeView treeView = d as TreeView;
            // Runs only when the value goes from null to non-null, so to scroll to another node
            // the property must first be reset to null.
            if (treeView != null && e.OldValue == null && e.NewValue != null)
            {
                // Queued on the dispatcher so the search runs after the current layout pass, once
                // the containers can exist.
                treeView.Dispatcher.BeginInvoke(new Action(delegate
                {
                    TreeViewItem treeItem = GetSelectedItem(treeView, e.NewValue);
                    if (treeItem != null)
                    {
                        treeItem.BringIntoView();
                        treeItem.Focus();
                    }
                }));
            }
        }
        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <returns>The selected item.</returns>
        /// <param name="container">Container.</param>
        /// <param name="item">Item.</param>
        private static TreeViewItem GetSelectedItem(ItemsControl container, object item)
        {
            // Nodes are matched by reference equality of DataContext with the requested item.
            if (container.DataContext == item)
            {
                return container as TreeViewItem;
            }
            // Expands each visited node and forces layout and template application so its child
            // containers get generated before they are searched.
            container.SetValue(TreeViewItem.IsExpandedProperty, true);
            container.UpdateLayout();
            container.ApplyTemplate();
            ItemsPresenter itemsPresenter = (ItemsPresenter)container.Template.FindName("itemsHost", container);
            if (itemsPresenter != null)
            {
                itemsPresenter.ApplyTemplate();
            }
            else
            {
                itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                if (itemsPresenter == null)
                {
                    container.UpdateLayout();
                    itemsPresenter = FindVisualChild<ItemsPresenter>(container);
                }
            }
            // Assumes an ItemsPresenter was found and that its first visual child is the items
            // panel; a cast failure or null presenter throws here.
            Panel itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
            // Direct children of this panel are checked first, then each child with items is
            // searched in turn, so deeper items are reached as well; a branch without the node is
            // folded back as it was.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(itemsHostPanel); i++)
            {
                FrameworkElement subContainer = (FrameworkElement)VisualTreeHelper.GetChild(itemsHostPanel, i);
                if (subContainer.DataContext == item)
                {
                    return subContainer as TreeViewItem;
                }
                TreeViewItem subItem = subContainer as TreeViewItem;
                if (subItem != null && subItem.HasItems)
                {
                    bool wasExpanded = subItem.IsExpanded;
                    TreeViewItem found = GetSelectedItem(subItem, item);
                    if (found != null)
                    {
                        return found;
                    }
                    subItem.IsExpanded = wasExpanded;
                }
            }
            return null;
        }
    }
}
