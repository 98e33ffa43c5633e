/*
 * Code-behind for a WPF window that hands a folder dropped on it to its view model. The drop
 * handler reads the file-drop data and passes the first path to ExcuteDropTargetPathCommand on the
 * DataContext. If the DataContext is not a BackupLogManagerVM, the drop is ignored.
 */
using System;using System.Collections.Generic;using System.Collections.ObjectModel;using System.ComponentModel;using System.Data.SQLite;using System.IO;using System.Linq;using System.Text;using System.Threading.Tasks;using System.Windows;using TS.Language;using NLog;using System.Windows.Input;using WindowsPartitionManager.Models;using System.Windows.Media;
using TS.Language;
using TS.Downloader;
using TS.Json;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using System.Windows;
using NLog;
using TSEmbeddedPurchase;
using System.Data.SQLite;
using System.Windows.Controls;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// BackupLogManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BackupLogManagerDialog : Window
    {
        private bool _isLoaded;

        public BackupLogManagerDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A folder dropped on the dialog opens the log of the backups kept there.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            // Data without a file list gives null, so the pattern fails and nothing runs. When
            // several items are dropped, only the first is used.
            if (e.Data.GetData(DataFormats.FileDrop) is string[] paths && paths.Length > 0)
            {
                (DataContext as BackupLogManagerVM)?.ExcuteDropTargetPathCommand.Execute(paths[0]);
            }
        }
	}

}
