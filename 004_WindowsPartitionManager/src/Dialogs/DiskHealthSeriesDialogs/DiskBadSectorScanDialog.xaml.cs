using System.Windows;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// The window of the bad-sector scan and its history (DiskBadSectorScanDialogVM).
    /// </summary>
    public partial class DiskBadSectorScanDialog : Window
    {
        public DiskBadSectorScanDialog()
        {
            this.SetLanguageDictionary();
            InitializeComponent();
        }
    }
}
