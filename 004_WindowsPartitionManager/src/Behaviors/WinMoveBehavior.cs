/*
 * Lets the user drag a window by holding the left mouse button while moving the mouse over the
 * element this behavior is attached to.
 */
using System.Windows;
using System.Windows.Input;

namespace WindowsPartitionManager.Behaviors
{
    public class WinMoveBehavior : TS.MvvmLight.Interactivity.Behavior<FrameworkElement>
    {
        #region Overrides

        protected override void OnAttached()
        {
           
        }



        protected override void OnDetaching()
        {
        }

        #endregion // Overrides

        #region Event Handling
        

        private void ThisWindow_OnMouseMove(object sender, MouseEventArgs e)
        {
            // DragMove is valid only while the left button is down, so that check guards it; when
            // the attached element is not a Window, nothing happens.
            if (AssociatedObject is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                ((Window)AssociatedObject).DragMove();
            }
        }


        #endregion // Event Handling

   
    }
}
