using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// Provides the event arguments for the selection changing behavior.
    /// </summary>
    public sealed class TabSelectionChangingEventArgs
    {
        /// <summary>
        /// Gets or sets the current index.
        /// </summary>
        /// <value>The current index.</value>
        public int CurrentIndex
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the index of the target.
        /// </summary>
        /// <value>The index of the target.</value>
        public int TargetIndex
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the target item.
        /// </summary>
        /// <value>The target item.</value>
        public object TargetItem
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TabSelectionChangingEventArgs"/> is cancel.
        /// </summary>
        /// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
        public bool Cancel
        {
            get;
            set;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TabSelectionChangingEventArgs"/> class.
        /// </summary>
        public TabSelectionChangingEventArgs()
        {
            // Defaults to cancelled; TabSelectionChanged clears this only once it has confirmed
            // the target item belongs to this tab control.
            Cancel = true;
        }
    }
    /// <summary>
    /// Tab selection changing behavior.
    /// </summary>
    public class TabSelectionChangingBehavior : Behavior<TabControl>
    {
        /// <summary>
        /// The selection changing command property.
        /// </summary>
        public static readonly DependencyProperty SelectionChangingCommandProperty = DependencyProperty.Register("SelectionChangingCommand", typeof(System.Windows.Input.ICommand), typeof(TabSelectionChangingBehavior), new System.Windows.PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the selection changing command.
        /// </summary>
        /// <value>The selection changing command.</value>
        public System.Windows.Input.ICommand SelectionChangingCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(SelectionChangingCommandProperty); }
            set { SetValue(SelectionChangingCommandProperty, value); }
        }
        /// <summary>
        /// Is mouse down in TabControl.
        /// </summary>
        private bool isMouseDown;
        /// <summary>
        /// The last index.
        /// </summary>
        private int lastIndex;
        /// <summary>
        /// The index whose selection is not reported to the command.
        /// </summary>
        private int doNotExecuteIndex;
        /// <summary>
        /// SelectionChanged param.
        /// </summary>
        private int selectionChangedParam;
        /// <summary>
        /// Raises the attached event.
        /// </summary>
        protected override void OnAttached()
        {
            this.AssociatedObject.PreviewMouseDown += AssociatedObjectOnPreviewMouseDown;
            this.AssociatedObject.PreviewMouseUp += AssociatedObjectOnPreviewMouseUp;
            this.AssociatedObject.SelectionChanged += AssociatedObjectOnSelectionChanged;
            this.lastIndex = 0;
        }
        /// <summary>
        /// Raises the detaching event.
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewMouseDown -= AssociatedObjectOnPreviewMouseDown;

            this.AssociatedObject.PreviewMouseUp -= AssociatedObjectOnPreviewMouseUp;
            this.AssociatedObject.SelectionChanged -= AssociatedObjectOnSelectionChanged;
        }
        /// <summary>
        /// The associated object on preview mouse down.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void AssociatedObjectOnPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            isMouseDown = true;
        }
        /// <summary>
        /// The associated object on preview mouse up.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void AssociatedObjectOnPreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            isMouseDown = false;
        }
        /// <summary>
        /// Raises the selection changed event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void AssociatedObjectOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Net count of items added minus removed; for a normal single-tab switch this is 1 - 1
            // = 0, so the later lastIndex calculation stays equal to SelectedIndex.
            this.selectionChangedParam = e.AddedItems.Count - e.RemovedItems.Count;

            // A selection that CancelTabSelectionChanged set itself is skipped here, so restoring
            // the old tab never asks the command again or loops back into another cancel.
            if (this.doNotExecuteIndex != this.AssociatedObject.SelectedIndex)
            {
                this.TabSelectionChanged(this.AssociatedObject.SelectedIndex);
            }
            // The skip applies to one SelectionChanged only; -1 is the cleared value because no
            // real tab has that index.
            this.doNotExecuteIndex = -1;

            // Marks the event handled so an enclosing selector does not also react to this routed
            // event bubbling up from the tab control.
            e.Handled = true;
        }
        /// <summary>
        /// The tab selection changed.
        /// </summary>
        /// <param name="selectedIndex">selected index</param>
        private void TabSelectionChanged(int selectedIndex)
        {
            TabSelectionChangingEventArgs args = new TabSelectionChangingEventArgs();
            args.CurrentIndex = lastIndex;
            // With no selection there is nothing to validate or restore, so the command is not run
            // and lastIndex is unchanged.
            if (this.AssociatedObject.SelectedIndex <= -1)
            {
                return;
            }
            TabItem selectedTabItem = GetCurrentlySelectedTab();
            // Asking for the parent requires a generated container; if the selected tab has no
            // visual parent yet, TargetItem stays null and the switch is neither reported nor
            // recorded.
            DependencyObject parent = selectedTabItem != null ? VisualTreeHelper.GetParent(selectedTabItem) : null;
            if (parent != null)
            {
                TabControl tab = FindAncestor<TabControl>(selectedTabItem);
                // Guards against a tab found inside a nested TabControl and against an index
                // beyond the item count before reading the item.
                if (tab == this.AssociatedObject && tab.Items.Count > selectedIndex)
                {                    
                    args.TargetItem = tab.Items.GetItemAt(selectedIndex);
                    args.Cancel = false;
                }
            }
            // Only a pressed mouse button counts as a user switch; any other change (keyboard,
            // code) is reverted to lastIndex without asking the command.
            if (this.isMouseDown)
            {
                if (args.TargetItem != null)
                {
                    object dataContext = selectedTabItem.DataContext;
                    if (dataContext != null)
                    {
                        args.TargetIndex = selectedIndex;
                        if (this.SelectionChangingCommand != null)
                        {
                            // The command decides by setting Cancel; it arrives false here, so a
                            // command that leaves it alone accepts the switch.
                            this.SelectionChangingCommand.Execute(args);
                            if (args.Cancel)
                            {
                                this.CancelTabSelectionChanged(args.CurrentIndex);
                                return;
                            }
                        }
                        // Records the accepted tab as the one to fall back to; when exactly one
                        // item is added and one removed this equals SelectedIndex.
                        this.lastIndex = this.AssociatedObject.SelectedIndex - this.selectionChangedParam;
                    }
                }
            }
            else
            {
                // Rejecting non-mouse selection also covers the initial selection, because
                // lastIndex starts at 0 in OnAttached.
                this.CancelTabSelectionChanged(this.lastIndex);
            }
        }
        /// <summary>
        /// Gets the currently selected tab.
        /// </summary>
        /// <returns>The currently selected tab.</returns>
        private TabItem GetCurrentlySelectedTab()
        {
            int selectedIndex = this.AssociatedObject.SelectedIndex;
            object selectedItem = this.AssociatedObject.SelectedItem;
            if (selectedIndex == -1 || selectedItem == null)
            {
                return null;
            }
            // Can return null when the container for the item has not been generated yet.
            TabItem selectedTabItem = (TabItem)this.AssociatedObject.ItemContainerGenerator.ContainerFromItem(selectedItem);
            return selectedTabItem;
        }
        /// <summary>
        /// Cancels the tab selection changed.
        /// </summary>
        /// <param name="index">index</param>
        private void CancelTabSelectionChanged(int index)
        {
            // Set before SelectedIndex, because assigning it raises SelectionChanged synchronously
            // and that handler must already see the index to skip.
            this.doNotExecuteIndex = index;
            this.AssociatedObject.SelectedIndex = index;
            Action action = new Action(delegate
            {
                this.lastIndex = this.AssociatedObject.SelectedIndex;
            });
            // Deferred so lastIndex is read after the selection change triggered above has fully
            // settled.
            this.AssociatedObject.Dispatcher.BeginInvoke(action);
        }
        /// <summary>
        /// Finds the ancestor.
        /// </summary>
        /// <returns>The ancestor.</returns>
        /// <param name="current">Current.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)((object)current);
                }
                current = GetVisualOrLogicalParent(current);
            }
            while (current != null);
            // Null when the walk reaches the root without a match.
            return default(T);
        }
        /// <summary>
        /// Gets the visual or logical parent.
        /// </summary>
        /// <returns>The visual or logical parent.</returns>
        /// <param name="obj">Object.</param>
        private static DependencyObject GetVisualOrLogicalParent(DependencyObject obj)
        {
            // VisualTreeHelper.GetParent accepts only Visual or Visual3D; other elements such as
            // content elements are walked through the logical tree.
            if (obj is Visual || obj is Visual3D)
            {
                return VisualTreeHelper.GetParent(obj);
            }
            return LogicalTreeHelper.GetParent(obj);
        }
    }
}
