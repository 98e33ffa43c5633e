using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// The adorner's one visual child: a tooltip beside the text box showing ErrorMessage.
    /// </summary>
    public partial class ErrorAdorner
    {
        private readonly ToolTip _tooltip;

        private readonly VisualCollection _visuals;

        public ErrorAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _visuals = new VisualCollection(this);
            _tooltip = new ToolTip();
            _visuals.Add(_tooltip);
        }

        /// <summary>
        /// The tooltip's content; null empties it until Revalidate shows ErrorMessage.
        /// </summary>
        public object Child
        {
            set { _tooltip.Content = value; }
        }

        /// <summary>
        /// Shows the current ErrorMessage and lays the adorner out again.
        /// </summary>
        public void Revalidate()
        {
            _tooltip.Content = ErrorMessage;
            InvalidateMeasure();
        }
    }
}
