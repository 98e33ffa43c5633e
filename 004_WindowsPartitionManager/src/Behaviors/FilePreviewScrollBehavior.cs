/*
 * ListBox behavior whose attach and detach overrides and Loaded handler return without acting, so
 * the list keeps the ListBox's default scrolling and layout.
 */
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    public class FilePreviewScrollBehavior : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            return;
        }

        protected override void OnDetaching()
        {
            return;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            return;
        }
    }
}
