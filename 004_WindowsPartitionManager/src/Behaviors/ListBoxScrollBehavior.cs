using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// Attached behavior that keeps a ListBox on its last item: after any selection change it
    /// selects and scrolls to the final entry.
    /// </summary>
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

            // The handler is added on every change of the property, including setting it back to
            // false, so each change adds another handler.
            listBox.SelectionChanged += (_, __) =>
            {
                // An empty list has no last item, so there is nothing to select or scroll to.
                if (listBox.Items.Count == 0)
                    return;

                var lastItem = listBox.Items[listBox.Items.Count - 1];

                // Setting SelectedItem raises SelectionChanged again; the second pass finds the
                // same item already selected.
                listBox.SelectedItem = lastItem;
                listBox.ScrollIntoView(lastItem);
            };
        }
    }
}
