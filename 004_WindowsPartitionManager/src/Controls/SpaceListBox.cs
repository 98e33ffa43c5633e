using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// A list box that lays its items out side by side by their size, after a header column.
    /// </summary>
    public class SpaceListBox : ListBox
    {
        public static readonly DependencyProperty HeaderWidthProperty =
            DependencyProperty.Register(nameof(HeaderWidth), typeof(GridLength), typeof(SpaceListBox),
                new PropertyMetadata(new GridLength(0), (d, e) => ((SpaceListBox)d).OnLayoutChanged()));

        /// <summary>
        /// Width of the header column in front of the items.
        /// </summary>
        public GridLength HeaderWidth
        {
            get { return (GridLength)GetValue(HeaderWidthProperty); }
            set { SetValue(HeaderWidthProperty, value); }
        }

        /// <summary>
        /// True where a subclass arranges its columns itself instead of the panel's layout.
        /// </summary>
        protected virtual bool UsesLegacyLayout => false;

        /// <summary>
        /// Called when the items or their sizes change: lays the items out again.
        /// </summary>
        protected virtual void OnLayoutChanged()
        {
            InvalidateMeasure();
        }
    }
}
