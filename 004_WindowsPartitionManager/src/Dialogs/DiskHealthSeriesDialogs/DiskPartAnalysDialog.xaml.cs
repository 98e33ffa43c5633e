using System.Windows;
using System.Windows.Controls;
using System.Management;
namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// Interaction logic for DiskPartAnalysDialog.xaml
    /// </summary>
    public partial class DiskPartAnalysDialog : Window
    {
        /// <summary>
        /// Only sets up the controls; neither radio button is checked here, so no mode is chosen by
        /// default.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DiskPartAnalysDialog()
        {
            InitializeComponent();
        }

    }
}
