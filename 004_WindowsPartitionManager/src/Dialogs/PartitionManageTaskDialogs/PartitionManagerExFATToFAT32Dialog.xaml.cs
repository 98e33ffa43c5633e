using System.Windows;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The window of the exFAT to FAT32 conversion; its opener sets PartitionManagerExFATToFAT32VM
    /// as DataContext.
    /// </summary>
    public partial class PartitionManagerExFATToFAT32Dialog : Window
    {
        public PartitionManagerExFATToFAT32Dialog()
        {
            InitializeComponent();
        }
    }
}
