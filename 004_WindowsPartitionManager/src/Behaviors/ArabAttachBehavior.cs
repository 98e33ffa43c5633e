/*
 * Attached bool property that sets a FrameworkElement's FlowDirection. True gives right-to-left
 * and false gives left-to-right.
 */
using System.Windows;

namespace WindowsPartitionManager.Behaviors
{
    public static class ArabAttachBehavior
    {
        public static readonly DependencyProperty AttachArabProperty = DependencyProperty.RegisterAttached(
            "AttachArab", typeof (bool), typeof (ArabAttachBehavior), new PropertyMetadata(false,
                OnAttachArabChanged)); 
        
        /// <summary>
        /// Attach behavior
        /// </summary>
        /// <param name="obj">Source</param>
        /// <returns>Out</returns>
        public static bool GetAttachArab(DependencyObject obj)
        {
            return (bool) obj.GetValue(AttachArabProperty);
        }

        /// <summary>
        /// Attach behavior
        /// </summary>
        /// <param name="obj">Source</param>
        /// <param name="value">Value</param>
        public static void SetAttachArab(DependencyObject obj, bool value)
        {
            obj.SetValue(AttachArabProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes. An element left at the default false is never
        /// touched and keeps its inherited direction, while going from true back to false writes
        /// LeftToRight explicitly instead of clearing it. Senders that are not FrameworkElements
        /// are ignored.
        /// </summary>
        private static void OnAttachArabChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var data = (bool)e.NewValue;
                if (data)
                {
                    // rtl
                    element.FlowDirection = FlowDirection.RightToLeft;
                }
                else
                {
                    element.FlowDirection = FlowDirection.LeftToRight;
                }
            }
        }
    }
}
