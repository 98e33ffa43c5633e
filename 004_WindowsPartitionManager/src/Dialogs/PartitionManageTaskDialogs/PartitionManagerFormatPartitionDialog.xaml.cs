/*
 * Code-behind for the format dialog window; its constructor only loads the XAML layout through
 * InitializeComponent.
 */
namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public partial class PartitionManagerFormatPartitionDialog : System.Windows.Window
    {
        
        public PartitionManagerFormatPartitionDialog()
        {
            this.InitializeComponent();
        }
    }
}
