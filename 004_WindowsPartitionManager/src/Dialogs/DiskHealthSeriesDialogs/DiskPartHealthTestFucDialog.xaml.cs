/*
 * Builds the localized dialog from its XAML and closes the window when the close button is
 * clicked.
 */
using System;
using System.Windows;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// DiskPartHealthTestFucDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DiskPartHealthTestFucDialog : Window
    {
        private bool isCheckAll;

        public DiskPartHealthTestFucDialog()
        {
            this.SetLanguageDictionary();
            InitializeComponent();

            // close is a XAML-named element that InitializeComponent assigns, so the handler can
            // only be attached after that call.
            close.Click += OnCloseClick;
        }

        private void OnCloseClick(object e, EventArgs o) => Close();
    }
}
