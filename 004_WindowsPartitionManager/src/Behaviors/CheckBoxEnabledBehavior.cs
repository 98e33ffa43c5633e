/*
 * Declares an attached bool, false by default, that descendants inherit from the element it is set
 * on. No change callback is registered, so its value only matters to whatever reads it.
 */
using System.Windows;

namespace WindowsPartitionManager.Behaviors
{
    public class CheckBoxEnabledBehavior
    {
        /// <summary>
        /// Inherits makes a value set on a container visible through GetIsEnabledUI on its
        /// children. AffectsRender asks for a re-render when the value changes.
        /// </summary>
        public static readonly DependencyProperty IsEnabledUIProperty = DependencyProperty.RegisterAttached(
            "IsEnabledUI", typeof(bool), typeof(CheckBoxEnabledBehavior), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Whether UI enabled
        /// </summary>
        /// <param name="element">Source</param>
        /// <returns>OO</returns>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetIsEnabledUI(UIElement element)
        {
            return (bool)element.GetValue(IsEnabledUIProperty);
        }

        /// <summary>
        /// Whether UI enabled
        /// </summary>
        /// <param name="element">Source</param>
        /// <param name="value">Value</param>
        public static void SetIsEnabledUI(UIElement element, bool value)
        {
            element.SetValue(IsEnabledUIProperty, value);
        } 
    }
}
