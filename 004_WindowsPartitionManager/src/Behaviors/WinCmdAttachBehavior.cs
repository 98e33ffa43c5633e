/*
 * Defines a behavior attached to a Window, with override hooks for attaching and detaching and
 * three static handlers whose signature matches a routed command's Executed event.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

namespace WindowsPartitionManager.Behaviors
{
    public class WinCmdAttachBehavior:TS.MvvmLight.Interactivity.Behavior<Window>
    {
        #region Overrides
        /// <summary>
        ///     Called when [attached].
        /// </summary>
        protected override void OnAttached()
        {
        }

        /// <summary>
        ///     Called when [detaching].
        /// </summary>
        protected override void OnDetaching()
        {
        }
        #endregion

        #region Event handling

        /// <summary>
        /// The signature matches CommandBinding.Executed: sender is the element that owns the
        /// binding, and e.Command and e.Parameter describe the call.
        /// </summary>
        private static void TreeVmOptSearch_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
      
        }


        private static void BackDir_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {

        }


        private static void RefreshDir_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {

        }

        #endregion
    }
}
