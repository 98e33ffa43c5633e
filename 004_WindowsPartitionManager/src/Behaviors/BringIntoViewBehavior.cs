using System.Windows;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// Attached properties that cancel certain bring-into-view requests and clear a flag when the
    /// host window closes.
    /// </summary>
    public static class BringIntoViewBehavior
    {
        public static readonly DependencyProperty DisabledProperty = DependencyProperty.RegisterAttached(
            "Disabled", typeof (bool), typeof (BringIntoViewBehavior), new PropertyMetadata(false, OnDisabledChanged)); 
        
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(BringIntoViewBehavior), new PropertyMetadata(false,
                OnEnableChanged));

        /// <summary>
        /// Is disabled
        /// </summary>
        /// <param name="obj">Source</param>
        /// <returns>OO</returns>
        public static bool GetDisabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(DisabledProperty);
        }

        /// <summary>
        /// Is disabled
        /// </summary>
        /// <param name="obj">Source</param>
        /// <param name="value">Value</param>
        public static void SetDisabled(DependencyObject obj, bool value)
        {
            obj.SetValue(DisabledProperty, value);
        }

        private static void OnDisabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                // The handler is removed on every change and added back only while Disabled is
                // true, so at most one is attached.
                element.RequestBringIntoView -= OnRequestBringIntoView;
                if ((bool)e.NewValue)
                    element.RequestBringIntoView += OnRequestBringIntoView;
            }
        }

        private static void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Matches by type name only, so renaming that view silently turns this off.
            if (e.TargetObject.GetType().Name == "PlanBillingView")
            {
                // Marking handled stops the parent scroll viewer from scrolling the target into
                // view.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Is enable
        /// </summary>
        /// <param name="obj">Source</param>
        /// <returns>OO</returns>
        public static bool GetEnable(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnableProperty);
        }

        /// <summary>
        /// Is enable
        /// </summary>
        /// <param name="obj">Source</param>
        /// <param name="value">Value</param>
        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        private static void OnEnableChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                // The Loaded handler is attached only while Enable is true, at most once; each
                // load then adds a Closed handler.
                element.Loaded -= OnLoaded;
                if ((bool)e.NewValue)
                    element.Loaded += OnLoaded;
            }
        }

        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            var win = sender as FrameworkElement;
            if(win != null)
            {
                // Null when the element is not hosted in a window, in which case nothing is
                // subscribed.
                var window = Window.GetWindow(win);
                if(window != null)
                {
                    window.Closed += delegate
                    {
                        // Clears the value on the window, not on the element it was set on.
                        window.ClearValue(EnableProperty);
                    };
                }
            }
        } 
    }
}
