/*
 * Extends the WPF ProgressBar with a CornerRadius dependency property whose default is 0 on every
 * corner. The CLR wrapper returns default(CornerRadius) and ignores assigned values. XAML setters,
 * styles and bindings work through the registered property, so they are the route that actually
 * stores a radius.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Controls
{
    public class CornerProgressBar : ProgressBar
    {
        public static readonly DependencyProperty CornerRadiusProperty;

        public CornerRadius CornerRadius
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CornerProgressBar()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CornerProgressBar()
        {
            // The static constructor registers the property once per type, before any instance
            // exists; a radius of 0 means square corners.
            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(CornerProgressBar), new PropertyMetadata(new CornerRadius(0.0)));
        }
    }
}
