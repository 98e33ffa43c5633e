/*
 * Mirrors the attached TreeView's selection into a SelectedItem property that binds two-way by
 * default, so a bound view model sees every node the user picks, whether or not it is a
 * FileManagerItem. Subscription to the tree's SelectedItemChanged event exists only between
 * OnAttached and OnDetaching. In the handler the command check comes before the SelectedItem
 * write. The remaining private methods climb the visual tree, either to the first element of a
 * given type or to the container that a TreeView generated for a data item, expanding the
 * enclosing item when that container is not yet there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// Attached to a TreeView, this behavior mirrors the tree's current selection into SelectedItem
    /// and runs SelectionChangedCommand only when the new selection is a FileManagerItem.
    /// </summary>
    public class TreeViewLeafOnlySelectionBehavior : TS.MvvmLight.Interactivity.Behavior<TreeView>
    {
        private bool _persistedSelected;

        #region SelectedItem Property

        /// <summary>
        /// A binding that names no Mode is two-way here, so writing SelectedItem in the handler
        /// updates the bound source.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewLeafOnlySelectionBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(OnSelectedItemChanged)));

        public object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        #endregion // SelectedItem Property

        /// <summary>
        /// Null by default; the handler checks for null before use, so the behavior also works
        /// without a command.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedCommandProperty =
       DependencyProperty.Register("SelectionChangedCommand", typeof(ICommand),
           typeof(TreeViewLeafOnlySelectionBehavior), new PropertyMetadata(null));

        public ICommand SelectionChangedCommand
        {
            get { return (ICommand)GetValue(SelectionChangedCommandProperty); }
            set { SetValue(SelectionChangedCommandProperty, value); }
        }
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #region Overrides

        protected override void OnAttached()
        {
            // The handler is an instance method, so the tree keeps a reference to this behavior
            // until OnDetaching removes it.
            AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// In a data-bound tree NewValue is the data item, not its TreeViewItem, and it can be null
        /// when the selection is cleared.
        /// </summary>
        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if ( e.NewValue is Models.FileManagerItem)
            {
                // Execute runs only when CanExecute accepts the same item, so a command that
                // refuses it is skipped silently.
                if (SelectionChangedCommand != null && SelectionChangedCommand.CanExecute(e.NewValue))
                    SelectionChangedCommand.Execute(e.NewValue);
            }

            // Written for every selection, including null and non-FileManagerItem nodes; because
            // this follows the command, the bound SelectedItem still holds the old value while
            // Execute runs.
            SelectedItem = e.NewValue;
        }

        #endregion // Event Handling



        /// <summary>
        /// current is checked before its parent, so passing an element of type T returns that
        /// element itself.
        /// </summary>
        private T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            } while (current != null);
            return null;
        }

        /// <summary>
        /// Returns the first TreeViewItem or TreeView at or above source; an element outside every
        /// item yields the TreeView, and a null source yields null.
        /// </summary>
        private DependencyObject GetDependencyObjectFromVisualTree(DependencyObject source)
        {
            DependencyObject parent = source;
            while (parent != null)
            {
                if (parent is TreeViewItem || parent is TreeView)
                {
                    return parent;
                }
                else
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
            }
            return null;
        }

        /// <summary>
        /// current itself counts, so a TreeViewItem passed in is returned unchanged; null comes
        /// back when no TreeViewItem lies above.
        /// </summary>
        private TreeViewItem GetNearestContainer(DependencyObject current)
        {
            // 根据  MSDN 提供的资料表明, .NET Framework v.3.5 引入了 LogicalTreeHelper 方法, 并建议成为
            // 只是提供优化的选项. 此外, .NET Framework v.4.0 开放的 VisualTreeHelper.GetParent 方法
            // 是一个更安全的选择, 并且可以代替 LogicalTreeHelper.GetParent.
            while ((current != null) && !(current is TreeViewItem))
            {
                current = VisualTreeHelper.GetParent(current);
            }

            return (TreeViewItem)current;
        }

        TreeViewItem GetNearestContainer(ItemsControl control, Object item)
        {
            // 1st Pass - items that are already generated
            if (control == null)
            {
                // With a null control there is nothing to search, and null also ends a branch of
                // the recursive search.
                return null;
            }
           
            // 在 Xaml 无法绑定分层数据模板的情况下, 迭代每一个子节点, 获得分层数据模板所生成的节点, return 递归调用的方
            // 法, 并返回所查找到的节点. 如果没有找到结果, 则返回 null. 
            TreeViewItem result = control.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            // A hit means item is a direct child of control whose container is already generated.
            if (result != null)
            {
                return result;
            }
            

            // 2nd Pass - expand parent to control generation
            TreeViewItem parentContainer = GetNearestContainer(
                VisualTreeHelper.GetParent(control));

            // The nearest TreeViewItem above control is looked up from control's parent; without
            // one the search ends and null is returned.
            if (parentContainer != null)
            {
                parentContainer.ApplyTemplate();
                // ApplyTemplate first builds the item's visual parts, then the item is expanded
                // before its children are searched.
                parentContainer.IsExpanded = true;

                // recursively look for container with item
                ItemContainerGenerator generator = parentContainer.ItemContainerGenerator;
                foreach (var childItem in parentContainer.Items)
                {
                    // A child whose container has not been generated gives null here and is passed
                    // over.
                    ItemsControl child = generator.
                                            ContainerFromItem(childItem)
                                            as ItemsControl;
                    if (child != null)
                    {                        
                        result = GetNearestContainer(child, item);
                        if (result != null)
                        {
                            result.Focus();
                            break;
                        }
                    }
                }
            }

            // Null means item was found neither among control's own children nor in any generated
            // child searched.
            return result;
        }


    
    }
}
