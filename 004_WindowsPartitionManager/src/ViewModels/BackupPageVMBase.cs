/*
 * Holds the backup options a backup page edits, the compression level and whether to shut down
 * afterwards, together with a saved copy of them. SaveBackupSettings copies the current values
 * into that copy, and ResetBackupSetting copies them back. The three commands built in the
 * constructor call virtual methods that subclasses override. It also has file helpers for a backup
 * target: one creates the target's parent folder and one removes an existing file. Both log a
 * failure and show an error dialog instead of throwing it.
 */
#pragma warning disable 1591
using System;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using System.IO;

namespace WindowsPartitionManager.ViewModels
{
    public class BackupPageVMBase : PageVMBase
    {
        private bool _isShutDown = false;

        private int _savedCompressionLevel;

        private bool _savedIsShutDown;

        private int _compressionLevel;
        public int CompressionLevel
        {
            get { return _compressionLevel; }
            set
            {
                _compressionLevel = value;
                UpdateProperty(() => CompressionLevel);
            }
        }

        /// <summary>
        /// Only SaveBackupSettings sets this, always to true, and nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool WhetherSaveSetting { get; private set; }

        private int SavedCompressionLevel
        {
            get { return _savedCompressionLevel; }
            set { _savedCompressionLevel = value; }
        }

        private bool SavedIsShutDown
        {
            get { return _savedIsShutDown; }
            set { _savedIsShutDown = value; }
        }

        public bool IsShutDown
        {
            get { return _isShutDown; }
            set
            {
                _isShutDown = value;
                UpdateProperty(() => IsShutDown);
            }
        }

        public DelegateCommand ExecuteBackupSettingsToBackupWorkFlow { get; }
        public DelegateCommand ExecuteSaveBackupSettings { get; }
        public DelegateCommand ExecuteBackupVerifysCommand { get; }

        /// <summary>
        /// Keeps the chosen compression and shutdown, so ResetBackupSetting can return to them.
        /// </summary>
        protected virtual void SaveBackupSettings()
        {
            SavedCompressionLevel = CompressionLevel;
            SavedIsShutDown = IsShutDown;
            WhetherSaveSetting = true;
        }

        protected virtual void BackupVerifys()
        {
            DialogHelper.ShowBackupVerifyDialog();
        }

        /// <summary>
        /// Empty hook bound to ExecuteBackupSettingsToBackupWorkFlow, for subclasses to fill.
        /// </summary>
        protected virtual void BackupSettingsToBackupWorkFlow()
        {
        }

        /// <summary>
        /// Sets the values through the public setters so bound views are notified. Before any save,
        /// the saved values are still their defaults, so this sets CompressionLevel to 0 and
        /// IsShutDown to false.
        /// </summary>
        public void ResetBackupSetting()
        {
            CompressionLevel = SavedCompressionLevel;
            IsShutDown = SavedIsShutDown;
        }

        /// <summary>
        /// Ensures the folder that will hold path exists. For C:\Backup\disk.img it creates
        /// C:\Backup if that folder is absent. It returns false only when creation throws.
        /// </summary>
        public bool CreateDirectory(string path)
        {
            var isExistDir = Directory.Exists(Directory.GetParent(path).ToString());
            if (!isExistDir)
            {
                try
                {
                    Directory.CreateDirectory(Directory.GetParent(path).ToString());
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                    // The error is reported to the user here, so callers only need to check the
                    // result.
                    DialogHelper.ShowDialog(Language.CreateDirError, "OK", null, MessageIcon.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the file at path if one exists. A failed delete is logged and shown, not
        /// rethrown, so callers cannot tell it failed.
        /// </summary>
        public void DeleteDirectory(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                    DialogHelper.ShowDialog(Language.UnableToDeleteDir, "OK", null, MessageIcon.Error);
                }
            }
        }

        public BackupPageVMBase()
        {
            ExecuteBackupSettingsToBackupWorkFlow = new DelegateCommand(BackupSettingsToBackupWorkFlow);
            ExecuteSaveBackupSettings = new DelegateCommand(SaveBackupSettings);
            ExecuteBackupVerifysCommand = new DelegateCommand(BackupVerifys);
        }
    }
}
#pragma warning restore 1591
