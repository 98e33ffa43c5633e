/*
 * Window behind the create-partition dialog; its constructor turns on dragging through
 * WindowHelper before InitializeComponent loads the XAML content.
 */
using System.Windows;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Helper;
// ReSharper disable All

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public partial class PartitionManagerCreatePartitionDialog : Window
    {
        private bool _isHandled;

        public PartitionManagerCreatePartitionDialog()
        {
#pragma warning disable CS8602 // 解引用可能出现空引用。
            // The opener sets the view model as DataContext.
#pragma warning restore CS8602 // 解引用可能出现空引用。
            WindowHelper.EnableDragEvents(this);
            InitializeComponent();
        }
    }
}
