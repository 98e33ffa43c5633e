/*
 * Code-behind for the disk-table initialisation window; its constructor only loads the XAML
 * layout.
 */
namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public partial class PartitionManagerInitDiskTableDialog : System.Windows.Window
    {
        
        public PartitionManagerInitDiskTableDialog()
        {
            this.InitializeComponent();
        }
    }
}
