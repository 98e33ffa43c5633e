/*
 * A WPF dialog whose data context is a view model built from an invocation type and an optional
 * parameter. Once loaded, it moves keyboard focus to the close control, and its restore click
 * handler only closes the window. It also defines a small bag of picture strings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Base;
using WindowsPartitionManager.Helpers;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// Five settable strings with no checks; each stays null until assigned.
    /// </summary>
    public class ImageUrlInfo
    {
        /// <summary>
        /// The picture's name, which says where it is shown.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        public string Url
        {
            get;
            set;
        }
        
        public string Key
        {
            get;
            set;
        }
        
        public string LanguageKey
        {
            get;
            set;
        }

        public string Site
        {
            get;
            set;
        }
    }

    /// <summary>
    /// BackupRestoreImpartDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BackupRestoreImpartDialog : Window
    {
        private bool _clickHyperLink = false;

        public BackupRestoreImpartDialog(BackupRestoreInvokeType restoreInvokeType,string parameter = null)
        {
            InitializeComponent();
            // The view model is set after InitializeComponent, so the XAML bindings resolve
            // against it; the parameter stays null when omitted.
            DataContext = new BackupRestoreImpartVM(restoreInvokeType, parameter);
            Loaded += BackupRestoreImpartDialogLoaded;
        }

        private void BackupRestoreImpartDialogLoaded(object sender, EventArgs e)
        {
            // Focus is set here rather than in the constructor because the element must be loaded
            // first; Focusable is set to true because Focus does nothing on an element that cannot
            // take focus.
            close.Focusable = true;
            close.Focus();
        }

        /// <summary>
        /// The restore goes on in the restore page; the dialog is done.
        /// </summary>
        private void OnRestoreClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
