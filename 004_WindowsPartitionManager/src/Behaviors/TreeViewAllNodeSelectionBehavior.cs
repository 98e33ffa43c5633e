/*
 * Keeps a bindable SelectedItem in step with the node chosen in the attached TreeView, and hands
 * the new node to SelectionChangedCommand when it is a FileManagerItem. OnAttached hooks the
 * tree's SelectedItemChanged event and OnDetaching removes the hook, so the handler runs only
 * while the behavior is attached. On each change the command is offered the node first, and then
 * the node is written to SelectedItem. Private helpers walk up the visual tree to find an ancestor
 * of a given type, the nearest tree item, or the container generated for a data item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// Same as the leaf-only behavior: mirrors the tree selection into SelectedItem and runs
    /// SelectionChangedCommand only for a FileManagerItem.
    /// </summary>
    public class TreeViewAllNodeSelectionBehavior : TS.MvvmLight.Interactivity.Behavior<TreeView>
    {
        private bool _persistedSelected;

        #region SelectedItem Property

        /// <summary>
        /// BindsTwoWayByDefault means a XAML binding with no Mode still carries each value the
        /// handler writes back to its source.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object),
                typeof(TreeViewAllNodeSelectionBehavior), new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(OnSelectedItemChanged)));

        public object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        #endregion SelectedItem Property

        /// <summary>
        /// Defaults to null, and the handler tests for null before calling CanExecute, so leaving
        /// the command unbound only skips it.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedCommandProperty =
       DependencyProperty.Register("SelectionChangedCommand", typeof(ICommand),
           typeof(TreeViewAllNodeSelectionBehavior), new PropertyMetadata(null));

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
            AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            // Passing the same method group as OnAttached removes that subscription, so the tree
            // no longer calls into this behavior once it is detached.
            AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
        }

        #endregion // Overrides

        #region Event Handling

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // For example, if NewValue is a FileManagerItem and CanExecute returns false, Execute
            // is skipped but SelectedItem still takes that item; null or any other type never
            // reaches the command.
            if (e.NewValue is Models.FileManagerItem)
            {
                if (SelectionChangedCommand != null && SelectionChangedCommand.CanExecute(e.NewValue))
                    SelectionChangedCommand.Execute(e.NewValue);
            }

            // This runs after the command, so during Execute a binding on SelectedItem still holds
            // the previous selection and only the parameter carries the new one.
            SelectedItem = e.NewValue;
        }

        #endregion // Event Handling

        /// <summary>
        /// The do-while tests current before climbing, so an element that is already a T is
        /// returned as is; null comes back once the root is passed with no match.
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
        /// The cast at the end cannot fail, because the loop stops only on a TreeViewItem or on
        /// null.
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
            if (control == null)
            {
                return null;
            }


            // 在 Xaml 无法绑定分层数据模板的情况下, 迭代每一个子节点, 获得分层数据模板所生成的节点, return 递归调用的方
            // 法, 并返回所查找到的节点. 如果没有找到结果, 则返回 null. 
            TreeViewItem result = control.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            // ContainerFromItem returns null when item is not a direct child of control or its
            // container has not been generated yet.
            if (result != null)
            {
                return result;
            }


            // 2nd Pass - expand parent to control generation
            TreeViewItem parentContainer = GetNearestContainer(
                VisualTreeHelper.GetParent(control));

            // The search starts from control's parent, so control itself is never the answer here;
            // if no item lies above it, result stays null.
            if (parentContainer != null)
            {
                parentContainer.ApplyTemplate();
                parentContainer.IsExpanded = true;

                // recursively look for container with item
                ItemContainerGenerator generator = parentContainer.ItemContainerGenerator;
                foreach (var childItem in parentContainer.Items)
                {
                    ItemsControl child = generator.
                                            ContainerFromItem(childItem)
                                            as ItemsControl;
                    if (child != null)
                    {
                        result = GetNearestContainer(child, item);
                        if (result != null)
                        {
                            // The loop stops at the first child whose subtree yields a container,
                            // and that container is given keyboard focus.
                            result.Focus();
                            break;
                        }
                    }
                }
            }

            return result;
        }


      
    }
}
