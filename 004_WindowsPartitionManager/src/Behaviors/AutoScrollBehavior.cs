/*
 * Keeps a ListBox's selected item scrolled into view. The selection handler is hooked on attach
 * and unhooked on detach, so every selection change in between queues one scroll.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    public class AutoScrollBehavior : Behavior<ListBox>
    {
        /// <summary>
        /// Attached to
        /// </summary>
        protected override void OnAttached()
        {
            AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = AssociatedObject;
            var scrollAction = new Action(() =>
            {
                listBox.ScrollIntoView(listBox.SelectedItem);
            });
            // Queued on the dispatcher so the scroll runs after the selection change has been
            // processed. SelectedItem is read when the action runs, not when it is queued.
            listBox.Dispatcher.BeginInvoke(scrollAction);
        }

        /// <summary>
        /// Deatching from
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
        }
    }
}
