/*
 * Lays out the adorned control and a tooltip element in one box. Measuring makes room for both,
 * and arranging puts the control at the bottom left and the tooltip at the top right. Visual
 * children are served from _visuals.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
    // 装饰器
    public partial class ErrorAdorner : Adorner
    {
        public string ErrorMessage { get; set; }

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        protected override int VisualChildrenCount => _visuals.Count;

        /// <summary>
        /// For each axis the desired size is the larger of the base result and the control plus
        /// tooltip sizes. For example, a 100x20 control and an 80x30 tooltip ask for 180x50.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);
            var tooltipDesiredSize = _tooltip.DesiredSize;
            var controlDesiredSize = AdornedElement.DesiredSize;
            var actualWidth = controlDesiredSize.Width + tooltipDesiredSize.Width;
            var actualHeight = controlDesiredSize.Height + tooltipDesiredSize.Height;
            return new Size(actualWidth > size.Width ? actualWidth : size.Width, actualHeight > size.Height ? actualHeight : size.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double x, y;

            // Place the original adorned element in the lower left.
            var child = AdornedElement as FrameworkElement;
            if (child != null)
            {
                x = child.Margin.Left;
                // Lines the control's bottom edge up with the bottom of the box: a final height of
                // 50 and a control 20 high give y = 30.
                y = finalSize.Height - child.DesiredSize.Height;
                child.Arrange(new Rect(new Point(x, y), child.DesiredSize));
            }

            // Place the tooltip in the upper right.
            x = finalSize.Width - _tooltip.DesiredSize.Width;
            y = 0;
            _tooltip.Arrange(new Rect(new Point(x, y), _tooltip.DesiredSize));
            return finalSize;
        }
    }
}
