using System.Windows.Controls;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The PE media page: the image chosen here goes to the page's view model, whose commands the
    /// page view beside it shows.
    /// </summary>
    public partial class PEBurnISOView : UserControl
    {
        public PEBurnISOView()
        {
            InitializeComponent();
        }

        private void OnImageSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as PageVMBase)?.ExecutePartitionSelected.Execute(images.SelectedItem);
        }
    }
}
