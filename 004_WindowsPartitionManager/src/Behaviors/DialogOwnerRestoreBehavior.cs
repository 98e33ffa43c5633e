/*
 * Behavior attached to a WPF Window. Its attach and detach overrides, its Activated, Closed and
 * Loaded handlers, and its owner attach and detach helpers all return at once without acting.
 * Attaching or detaching it leaves the window's state and event subscriptions as they were.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    public class DialogOwnerRestoreBehavior : Behavior<Window>
    {
        private Window _dialog;

        protected override void OnAttached()
        {
            return;
        }

        protected override void OnDetaching()
        {
            return;
        }

        private void OwnerWindow_Activated(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void AssociatedObject_Closed(object sender, EventArgs e)
        {
            return;
        }

        private void AssociatedObject_Loaded(object sender, EventArgs e)
        {
            return;
        }

        private void AttachOwnerWindow()
        {
            return;
        }

        private void DetachOwnerWindow()
        {
            return;
        }
    }
}
