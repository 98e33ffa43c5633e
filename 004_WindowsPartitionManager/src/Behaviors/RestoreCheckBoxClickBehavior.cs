/*
 * Hooks a double-click handler onto the associated element while the behavior is attached, and
 * unhooks it when the behavior detaches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// ListView双击事件
    /// </summary>
    public class RestoreCheckBoxClickBehavior : Behavior<FrameworkElement>
    {
        #region ListView双击事件

        /// <summary>
        /// 附加事件
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // AddHandler is needed because the associated object is typed as FrameworkElement,
            // which exposes no MouseDoubleClick event of its own.
            this.AssociatedObject.AddHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(AssociatedObject_MouseDoubleClick));

        }

        /// <summary>
        /// 分离
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // A new delegate still removes the handler added in OnAttached, because delegates
            // compare equal when their target and method match.
            this.AssociatedObject.RemoveHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(AssociatedObject_MouseDoubleClick));
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AssociatedObject_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
        #endregion


    }
}
