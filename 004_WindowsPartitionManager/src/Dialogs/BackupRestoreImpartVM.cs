/*
 * View model for a dialog that picks the backup folder to restore from and hands it to the restore
 * page. The constructor records where the dialog was opened from and an initial folder. A
 * file-or-folder picker can replace that folder. The restore command navigates the main window to
 * the restore page and passes the folder to its SelectBackup. BackupFolder raises a change
 * notification on every set, so views bound to it refresh.
 */
using System;using System.Collections.Generic;using System.Linq;using TS.MvvmLight;using WindowsPartitionManager.Models;using NLog;using WindowsPartitionManager.Helper;using Microsoft.Win32;using WindowsPartitionManager.ViewModels;using System.ComponentModel;using System.Windows.Media;using NLog.Config;using System.Windows;using System.Collections.ObjectModel;using System.Windows.Media.Imaging;using System.Runtime.InteropServices;using System.Diagnostics;using TSEmbeddedPurchase;using TS.Downloader;using TS.Json;using System.IO;using System.Threading.Tasks;using System.Windows.Threading;using Newtonsoft.Json;using System.Security.Principal;using System.Reflection;using System.Windows.Interop;using System.Collections;using System.Configuration;using System.Windows.Controls;using System.Windows.Input;using System.Timers;using System.Threading;using WindowsPartitionManager.Dialogs;using System.Security;using System.Data.SQLite;using Microsoft.Win32.SafeHandles;using System.Windows.Media.TextFormatting;using System.Drawing;using System.Windows.Media.Effects;using System.Windows.Media.Animation;using Newtonsoft.Json.Converters;using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TS.MvvmLight;
using WindowsPartitionManager.Models;
using TSEmbeddedPurchase;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.ViewModels;
using System.Security.Principal;
using System.ServiceProcess;

namespace WindowsPartitionManager.Dialogs
{
    public partial class BackupRestoreImpartVM:BackupPageVMBase
	{
        public BackupRestoreImpartVM(BackupRestoreInvokeType restoreInvokeType, string backupFolder)
        {
            RestoreInvokeType = restoreInvokeType;
            BackupFolder = backupFolder;
        }

        /// <summary>
        /// Where the dialog was opened from.
        /// </summary>
        public BackupRestoreInvokeType RestoreInvokeType { get; }

        private string _backupFolder;

        /// <summary>
        /// The folder of the backup to restore: the opener's, until another is chosen.
        /// </summary>
        public string BackupFolder
        {
            get { return _backupFolder; }
            set
            {
                _backupFolder = value;
                // There is no equality check, so even an unchanged value raises the notification.
                UpdateProperty(() => BackupFolder);
            }
        }

        /// <summary>
        /// Each read of this property builds a new command object.
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteSelectBackupFolder => new TS.MvvmLight.Command.DelegateCommand(() =>
        {
            // If the picker returns null, the ?? keeps the current folder, so the user can back
            // out without clearing the selection.
            BackupFolder = DialogHelper.ShowSelectFileOrFolderDialog("*", true) ?? BackupFolder;
        });

        /// <summary>
        /// A system is restored by the restore page, from the chosen backup.
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand ExecuteRestore => new TS.MvvmLight.Command.DelegateCommand(() =>
        {
            // Navigation must happen first because CurrentPage is read afterwards. SelectBackup
            // runs only if the page now current is a BackupRestorePEPageVM. If it is some other
            // page, or there is no main window instance, no backup is selected.
            MainWindowVM.Instance?.Navigate(nameof(ViewModelLocator.BackupRestorePE));
            (MainWindowVM.Instance?.CurrentPage as BackupRestorePEPageVM)?.SelectBackup(BackupFolder);
        });
	}
}
