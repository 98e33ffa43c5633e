/*
 * Behavior for any FrameworkElement whose attach and detach overrides and whose PreviewKeyDown and
 * PreviewKeyUp handlers each return without acting, so key events reaching the element pass
 * through unchanged.
 */
using System.Windows;
using System.Windows.Input;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    public class DisableKeyboardBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            return;
        }

        protected override void OnDetaching()
        {
            return;
        }

        private void AssociatedObject_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            return;
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            return;
        }
    }
}
