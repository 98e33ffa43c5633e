using System.Windows.Controls;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The erase page: the disk and partition choice with the page's commands, the passes to write
    /// and the erase progress of the chosen disk.
    /// </summary>
    public partial class DiskDataParseView : UserControl
    {
        public DiskDataParseView()
        {
            InitializeComponent();
        }
    }
}
