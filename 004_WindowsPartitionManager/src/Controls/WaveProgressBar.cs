/*
 * A ProgressBar that adds no behaviour of its own. It only declares a Brush and two Geometry
 * values as dependency properties, which a style or template can set or bind alongside the
 * inherited progress values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace WindowsPartitionManager.Controls
{
    public class WaveProgressBar : ProgressBar
    {
        /// <summary>
        /// All three properties default to null until a style, binding or caller sets them.
        /// </summary>
        public static readonly DependencyProperty ProgressColorProperty;
        public static readonly DependencyProperty WavePathData2Property;
        public static readonly DependencyProperty WavePathData1Property;

        public Brush ProgressColor { get => (Brush)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }

        public Geometry WavePathData1 { get => (Geometry)GetValue(WavePathData1Property); set => SetValue(WavePathData1Property, value); }

        public Geometry WavePathData2 { get => (Geometry)GetValue(WavePathData2Property); set => SetValue(WavePathData2Property, value); }

        public WaveProgressBar()
        {
        }

        /// <summary>
        /// Registers the three properties with WaveProgressBar as owner and without change
        /// callbacks, so setting them only updates whatever binds to them.
        /// </summary>
        static WaveProgressBar()
        {
            ProgressColorProperty = DependencyProperty.Register(
                "ProgressColor",
                typeof(Brush),
                typeof(WaveProgressBar),
                new PropertyMetadata(null));

            WavePathData1Property = DependencyProperty.Register(
                "WavePathData1",
                typeof(Geometry),
                typeof(WaveProgressBar),
                new PropertyMetadata((Geometry)null));

            WavePathData2Property = DependencyProperty.Register(
                "WavePathData2",
                typeof(Geometry),
                typeof(WaveProgressBar),
                new PropertyMetadata((Geometry)null));
        }
    }
}
