/*
 * A split-partition dialog whose only code-behind work is sizing the window from its bound
 * PartitionManagerSplitPartitionVM.
 */
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Dialogs;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// PartitionManagerSplitPartitionDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PartitionManagerSplitPartitionDialog : Window
    {
        public PartitionManagerSplitPartitionDialog()
        {
            InitializeComponent();
            // Each non-null DataContext copies WindowSize into Width and Height; it must be a
            // PartitionManagerSplitPartitionVM, and a null one leaves the size unchanged.
            this.DataContextChanged += (o, e) => {
                if (e.NewValue != null)
                {
                    var vm = e.NewValue as PartitionManagerSplitPartitionVM;
                    this.Width = vm.WindowSize.Width;
                    this.Height = vm.WindowSize.Height;
                }
            };
        }
    }
}
