/*
 * Hosts the disk risk tip as a window: the constructor loads the disk, tip type and error code
 * into the view model taken from DataContext, closes once when that view model asks, and hides the
 * window from the taskbar once its handle exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Helper;
using TS.Common;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// DisRiskToolTipDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DisRiskToolTipDialog : Window
    {
        bool _isClosed = false;
        public DisRiskToolTipDialog(DiskInfo sourceDisk, DiskRiskTipViewType tipViewType, ErrorCode errorCode)
        {
            InitializeComponent();

            var viewModel = (DiskRiskTipVM)DataContext;

            viewModel.SourceDisk = sourceDisk;
            viewModel.ViewType = tipViewType;
            viewModel.FailResult = errorCode;

            SourceInitialized += OnSourceInitialized;

            // The flag stops a second close request from setting DialogResult or calling Close
            // again.
            viewModel.CloseRequested += (s, e) =>
            {
                if (_isClosed)
                    return;

                _isClosed = true;

                this.DialogResult = viewModel.DialogResult;
                Close();
            };

            Closing += async (s, e) => await viewModel.OnClosingAsync();
            Closed += async (s, e) => await viewModel.OnClosedAsync();
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            var handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            var exdStyle = NativeMethods.GetWindowLongPtr(handle, GWL.EXSTYLE);
            // Clears APPWINDOW and adds TOOLWINDOW; & binds tighter than |, so the mask is applied
            // before TOOLWINDOW is set.
            NativeMethods.SetWindowLongPtr(handle, GWL.EXSTYLE, new IntPtr(((int)exdStyle) & ~(int)WS_EX.APPWINDOW | (int)WS_EX.TOOLWINDOW));
        }
    }
}
