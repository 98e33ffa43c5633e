using System.Windows.Controls;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The view of the Windows cleanup: the state and results of the scan and the clean, the four
    /// categories with their select and details commands, and the page's own view below.
    /// </summary>
    public partial class WindowsGarbageCleanView : UserControl
    {
        public WindowsGarbageCleanView()
        {
            InitializeComponent();
        }
    }
}
