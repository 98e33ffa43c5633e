using System.Windows;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// A behavior to update the scroll bar thumb margins.
    /// </summary>
    public static class ScrollBarThumbMarginBehavior
    {
        /// <summary>
        /// Margin property.
        /// </summary>
        public static readonly DependencyProperty ThumbMarginProperty = DependencyProperty.RegisterAttached("ThumbMargin", typeof(Thickness), typeof(ScrollBarThumbMarginBehavior), new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Level margin thickness.
        /// </summary>
        public static readonly DependencyProperty ThumbLevelMarginProperty = DependencyProperty.RegisterAttached("ThumbLevelMargin", typeof(Thickness), typeof(ScrollBarThumbMarginBehavior), new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets the thumb margin.
        /// </summary>
        /// <param name="element">The ui element.</param>
        /// <returns>The margin thickness.</returns>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Thickness GetThumbMargin(UIElement element)
        {
            // Accessors take UIElement, while the browsable attribute lists FrameworkElement, so
            // designers only offer the property on FrameworkElement types.
            return (Thickness)element.GetValue(ThumbMarginProperty);
        }

        /// <summary>
        /// Sets the thumb margin.
        /// </summary>
        /// <param name="element">The ui element.</param>
        /// <param name="value">The margin thickness.</param>
        public static void SetThumbMargin(UIElement element, Thickness value)
        {
            element.SetValue(ThumbMarginProperty, value);
        }

        /// <summary>
        /// Gets the thumb level margin.
        /// </summary>
        /// <param name="element">The ui element.</param>
        /// <returns>The thickness.</returns>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Thickness GetThumbLevelMargin(UIElement element)
        {
            return (Thickness)element.GetValue(ThumbLevelMarginProperty);
        }

        /// <summary>
        /// Sets the thumb level margin.
        /// </summary>
        /// <param name="element">The ui element.</param>
        /// <param name="value">The thickness.</param>
        public static void SetThumbLevelMargin(UIElement element, Thickness value)
        {
            element.SetValue(ThumbLevelMarginProperty, value);
        }
    }
}
