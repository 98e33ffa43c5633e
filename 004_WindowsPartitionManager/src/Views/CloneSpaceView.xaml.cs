using System.Windows.Controls;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The space of a data-disk clone: the sizes its page holds, and the way back to the clone page.
    /// </summary>
    public partial class CloneSpaceView : UserControl
    {
        public CloneSpaceView()
        {
            InitializeComponent();
        }
    }
}
