using System.Windows;
using System.Windows.Controls.Primitives;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// A behavior to disable a selector once a selection has been made.
    /// </summary>
    public class SelectorDisableBehavior : Behavior<Selector>
    {
        #region Selector禁止行为

        /// <summary>
        /// 附加事件
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // The selector is disabled after the first selection change, so the user gets exactly
            // one choice until it is unloaded.
            this.AssociatedObject.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(AssociatedObject_SelectionChanged);
            // Unloaded re-enables the selector, so a view that is removed and shown again accepts
            // a new choice.
            this.AssociatedObject.Unloaded += new RoutedEventHandler(AssociatedObject_Unloaded);
        }

        /// <summary>
        /// load时初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // This handler is never subscribed in OnAttached, so it does not run.
            this.AssociatedObject.IsEnabled = false;
        }

        /// <summary>
        /// 卸载时，执行的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            this.AssociatedObject.IsEnabled = true;
        }

        /// <summary>
        /// 分离
        /// </summary>
        protected override void OnDetaching()
        {
            // Handlers are removed before base.OnDetaching, while AssociatedObject is still set;
            // after the base call it may no longer refer to the selector.
            this.AssociatedObject.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(AssociatedObject_SelectionChanged);
            this.AssociatedObject.Unloaded -= new RoutedEventHandler(AssociatedObject_Unloaded);
            base.OnDetaching();
        }

        /// <summary>
        /// SelectionChanged时触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AssociatedObject_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Disabling here does not undo the selection; the chosen item stays selected and is
            // only protected from further changes.
            this.AssociatedObject.IsEnabled = false;
        }
        #endregion
    }
}
