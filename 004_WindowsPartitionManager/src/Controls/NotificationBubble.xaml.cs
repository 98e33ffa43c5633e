/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Controls
{
    public partial class NotificationBubble : UserControl
    {
        public NotificationBubble()
        {
            InitializeComponent();
        }
    }
}
