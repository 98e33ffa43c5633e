using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// Shows the folders and files of a partition through its preview view model.
    /// </summary>
    public partial class PartitionPreviewDialog : Window
    {
        private readonly PartitionPreviewVM _vm;

        public PartitionPreviewDialog(PartitionPreviewVM vm)
        {
            InitializeComponent();
            DataContext = _vm = vm;
            Closed += (sender, e) => _vm.ExecuteClose.Execute();
        }

        private void OnFolderSelected(object sender, SelectionChangedEventArgs e)
        {
            _vm.ExecuteSelectedFolderChanged.Execute(folders.SelectedItem);
            _vm.ExecuteFolderExpanded.Execute(folders.SelectedItem);
        }

        private void OnFolderDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _vm.ExecuteDoubleClickFolderExpanded.Execute(folders.SelectedItem);
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
