/*
 * A ContentControl that draws its own progress bar, with Value, Minimum and Maximum plus separate
 * corner radii for the track and the fill. It also has three bool state flags, and every one of
 * these is a dependency property registered in the static constructor. A template is expected to
 * supply a Border named PART_value, and the class holds fields for that Border and for a
 * ScaleTransform. Changes to Value or Maximum call OnValueChanged. The CLR wrappers return
 * constants and drop assigned values, and the override, event handler and update method have empty
 * bodies.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// TemplatePart only tells designers and tools which named part a template should provide;
    /// nothing shown here checks that it exists.
    /// </summary>
    [TemplatePart(Name = "PART_value", Type = typeof(Border))]
    public class CustomProgressBar : ContentControl
    {
        /// <summary>
        /// The radius for the background, or track, Border, kept separate from the fill's radius
        /// set by ForegroundCornerRadius.
        /// </summary>
        public static readonly DependencyProperty BackgroundCornerRadiusProperty;

        public CornerRadius BackgroundCornerRadius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(CornerRadius);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public static readonly DependencyProperty ForegroundCornerRadiusProperty;

        public CornerRadius ForegroundCornerRadius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(CornerRadius);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public static readonly DependencyProperty ValueProperty;

        /// <summary>
        /// The wrapper returns 0.0; a Value set from XAML or a binding is stored in ValueProperty
        /// and is read back with GetValue.
        /// </summary>
        public double Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(double);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public static readonly DependencyProperty MinimumProperty;

        /// <summary>
        /// Minimum is registered without a change callback, so changing only Minimum never reaches
        /// OnValueChanged.
        /// </summary>
        public double Minimum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(double);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public static readonly DependencyProperty MaximumProperty;

        public double Maximum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(double);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Typed to match the Border declared as the PART_value template part.
        /// </summary>
        private Border _valueBorder;

        private ScaleTransform _valueScale;
        /// <summary>
        /// IsHighlight, IsOverLimit and IsNullBackground are registered with a default of false,
        /// while their wrappers return true.
        /// </summary>
        public static readonly DependencyProperty IsHighlightProperty;

        public bool IsHighlight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public static readonly DependencyProperty IsOverLimitProperty;

        public bool IsOverLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public static readonly DependencyProperty IsNullBackgroundProperty;

        public bool IsNullBackground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// The static callback shared by Value and Maximum: WPF passes the control whose property
        /// changed as e and the old and new values in o.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnValueChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
        }

        /// <summary>
        /// An override that does nothing here; it is the WPF hook that runs when the control
        /// template is applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnApplyTemplate()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLoaded(object e, RoutedEventArgs o)
        {
        }

        /// <summary>
        /// The body is empty, so changing Value or Maximum has no visible effect through this
        /// method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateValue()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CustomProgressBar()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CustomProgressBar()
        {
            // All eight properties are registered with this class as owner; each default set here
            // is what GetValue returns until a local value, a style or a binding supplies one.
            ForegroundCornerRadiusProperty = DependencyProperty.Register("ForegroundCornerRadius", typeof(CornerRadius), typeof(CustomProgressBar), new PropertyMetadata(new CornerRadius(0.0)));
            BackgroundCornerRadiusProperty = DependencyProperty.Register("BackgroundCornerRadius", typeof(CornerRadius), typeof(CustomProgressBar), new PropertyMetadata(new CornerRadius(0.0)));
            ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(CustomProgressBar), new PropertyMetadata(0d, (PropertyChangedCallback)OnValueChanged));
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(CustomProgressBar), new PropertyMetadata(0d));
            // A default Maximum of 100 together with the default Minimum of 0 gives a range of 0
            // to 100; Maximum shares the Value callback.
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(CustomProgressBar), new PropertyMetadata(100d, (PropertyChangedCallback)OnValueChanged));
            // The three flags start as false through their registered metadata.
            IsNullBackgroundProperty = DependencyProperty.Register("IsNullBackground", typeof(bool), typeof(CustomProgressBar), new PropertyMetadata(false));
            IsHighlightProperty = DependencyProperty.Register("IsHighlight", typeof(bool), typeof(CustomProgressBar), new PropertyMetadata(false));
            IsOverLimitProperty = DependencyProperty.Register("IsOverLimit", typeof(bool), typeof(CustomProgressBar), new PropertyMetadata(false));
        }
    }
}
