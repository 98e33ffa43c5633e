/*
 * Keeps a CheckBox from staying unchecked: whenever it raises Unchecked, this behavior sets it
 * back to checked, and the subscription lasts from attach until detach.
 */
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    public class ModifiedCheckBoxBehavior : Behavior<CheckBox>
    {
        /// <summary>
        /// 绑定
        /// </summary>
        protected override void OnAttached()
        {
            this.AssociatedObject.Unchecked += OnUnchecked;
        }

        /// <summary>
        /// 解绑
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.Unchecked -= OnUnchecked;
        }

        private void OnUnchecked(object s, RoutedEventArgs e)
        {
            if (!(this.AssociatedObject is CheckBox checkBox))
            {
                return;
            }

            // A null state reads as false here, so any value other than true leads to checking the
            // box again.
            bool? isChecked = checkBox.IsChecked ?? false;
            if (isChecked == false)
            {
                checkBox.IsChecked = true;
            }
        }
    }
}
