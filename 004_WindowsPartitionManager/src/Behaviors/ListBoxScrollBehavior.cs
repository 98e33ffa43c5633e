/*
 * Lets a ListBox be flagged so that each selection change moves the selection to its last item and
 * scrolls that item into view. Setting the attached AutoScroll value runs the change callback,
 * which subscribes or unsubscribes the selection handler, and that handler does the selecting and
 * scrolling.
 */
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Behaviors
{
    public static class ListBoxScrollBehavior
    {
        public static readonly DependencyProperty AutoScrollProperty =
            DependencyProperty.RegisterAttached(
                "AutoScroll",
                typeof(bool),
                typeof(ListBoxScrollBehavior),
                new PropertyMetadata(false, OnAutoScrollChanged)
            );

        public static bool GetAutoScroll(DependencyObject obj)
            => (bool)obj.GetValue(AutoScrollProperty);

        public static void SetAutoScroll(DependencyObject obj, bool value)
            => obj.SetValue(AutoScrollProperty, value);

        private static void OnAutoScrollChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ListBox listBox))
                return;

            // The handler is removed on every change of the property and added back only while it
            // is true, so at most one handler is attached.
            listBox.SelectionChanged -= OnSelectionChanged;
            // Only true subscribes the handler again, so false leaves the ListBox with no handler
            // from this class.
            if ((bool)e.NewValue)
                listBox.SelectionChanged += OnSelectionChanged;
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = (ListBox)sender;

            // An empty list has no last item, and indexing Count - 1 would be out of range.
            if (listBox.Items.Count == 0)
                return;

            var lastItem = listBox.Items[listBox.Items.Count - 1];

            // If this moves the selection, SelectionChanged is raised again, but that nested call
            // finds the last item already selected.
            listBox.SelectedItem = lastItem;
            listBox.ScrollIntoView(lastItem);
        }
    }
}
