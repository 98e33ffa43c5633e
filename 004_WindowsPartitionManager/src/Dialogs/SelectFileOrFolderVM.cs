/*
 * Drives a two-stage picker. It first lists mounted partitions, then browses the folders and files
 * of the chosen one until the user imports a path. The constructor fills Partitions from every
 * disk. PartitionSelected, DataGridRowClick and TextChange switch IsSelectPartition off and load a
 * folder through Obtain_Files. Back climbs one level, or returns to the partition list at a drive
 * root through BackMain. Import stores the chosen path, name and extension, then sets DialogResult
 * on TSMessageBox, so the owning window must assign that field before Import can run. Each command
 * catches exceptions and reports them in a message box, so a failed listing leaves the previous
 * FileOrFolderInfos in place.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Dialogs
{
    public class SelectFileOrFolderVM : ViewModelBase
    {
        ObservableCollection<PartitionInfo> _Partitions;
        public ObservableCollection<PartitionInfo> Partitions
        {
            get => _Partitions;
            set => Set(ref _Partitions, value);
        }

        ObservableCollection<FileOrFolderInfo> _FileOrFolderInfos;
        public ObservableCollection<FileOrFolderInfo> FileOrFolderInfos
        {
            get => _FileOrFolderInfos;
            set => Set(ref _FileOrFolderInfos, value);
        }

        /// <summary>
        /// True while the partition list is shown; navigation sets it false and BackMain restores
        /// it.
        /// </summary>
        bool _IsSelectPartition = true;
        public bool IsSelectPartition
        {
            get => _IsSelectPartition;
            set => Set(ref _IsSelectPartition, value);
        }

        private string _Current_Path;
        public string Current_Path
        {
            get => _Current_Path;
            set => Set(ref _Current_Path, value);
        }


        private string _Current_FileOrFolderName;
        public string Current_FileOrFolderName
        {
            get => _Current_FileOrFolderName;
            set => Set(ref _Current_FileOrFolderName, value);
        }

        /// <summary>
        /// Full path chosen by Import, as given by the row or Current_Path.
        /// </summary>
        public string Check_FileOrFolder_Path;

        /// <summary>
        /// The window showing this picker; Import closes it with a true result.
        /// </summary>
        public Window TSMessageBox;

        private string _Extension;
        public string Extension
        {
            get => _Extension;
            set => Set(ref _Extension, value);
        }

        /// <summary>
        /// When false, Import refuses directory paths so only files can be chosen.
        /// </summary>
        private bool _IsSelectFolder = true;
        public bool IsSelectFolder
        {
            get => _IsSelectFolder;
            set => Set(ref _IsSelectFolder, value);
        }


        private bool _IsImport = true;
        public bool IsImport
        {
            get => _IsImport;
            set => Set(ref _IsImport, value);
        }

        public DelegateCommand<PartitionInfo> ExecutePartitionSelected { get; }

        public DelegateCommand<object> ExcuteDataGridRowClickCommand { get; }

        public DelegateCommand<object> ExcuteTextChangeCommand { get; }

        public DelegateCommand ExcuteBack { get; }

        public DelegateCommand ExcuteBackMain { get; }

        public DelegateCommand<object> ExcuteImport { get; }

        public DelegateCommand<object> SelectFileOrFolderCommand { get; }

        public SelectFileOrFolderVM(string filter, bool isSelectFolder)
        {
            IsSelectFolder = isSelectFolder;

            ExecutePartitionSelected = new DelegateCommand<PartitionInfo>(PartitionSelected);
            ExcuteDataGridRowClickCommand = new DelegateCommand<object>(DataGridRowClick);
            ExcuteTextChangeCommand = new DelegateCommand<object>(TextChange);
            ExcuteBack = new DelegateCommand(Back);
            ExcuteBackMain = new DelegateCommand(BackMain);
            ExcuteImport = new DelegateCommand<object>(Import);
            SelectFileOrFolderCommand = new DelegateCommand<object>(SelectFileOrFolder);

            // Flattens the partitions of all disks and keeps only those with a non-empty
            // Mount_point, since a partition without one has no root to browse.
            Partitions = new ObservableCollection<PartitionInfo>(App.DiskInfoCollection.Disks.SelectMany(g => g.Partitions).Where(p => !string.IsNullOrEmpty(p.Mount_point)));
        }

        private void PartitionSelected(PartitionInfo p)
        {
            try
            {
                if (p == null)
                {
                    return;
                }

                IsSelectPartition = false;
                // Turns the mount point into a browsable root path through
                // PEConfigHelper.DriveRoot before listing it.
                Current_Path = Helper.PEConfigHelper.DriveRoot(p.Mount_point);
                Obtain_Files(Current_Path);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"{StringResources.Share.StrOperateFail}{ex.Message}");
            }
        }

        /// <summary>
        /// Builds a fresh list, directories first and then files, each in the order the API returns
        /// them. It replaces FileOrFolderInfos only after both loops finish. A null or empty path
        /// yields an empty list, which BackMain relies on to clear the grid. Access errors thrown
        /// by the enumeration reach the caller's catch, and the old list stays.
        /// </summary>
        void Obtain_Files(string path)
        {
            var files = new ObservableCollection<FileOrFolderInfo>();
            if (!string.IsNullOrEmpty(path))
            {
                foreach (var folder in Directory.GetDirectories(path, "*", SearchOption.TopDirectoryOnly))
                {
                    // Folders carrying the System attribute are hidden; files get no attribute
                    // filtering.
                    if (new DirectoryInfo(folder).Attributes.HasFlag(FileAttributes.System))
                    {
                        continue;
                    }

                    files.Add(new FileOrFolderInfo() { FullPath = folder, Name = Path.GetFileName(folder), IsDirectory = true });
                }

                foreach (var file in Directory.GetFiles(path, "*", SearchOption.TopDirectoryOnly))
                {
                    files.Add(new FileOrFolderInfo() { FullPath = file, Name = Path.GetFileName(file), Extension = Path.GetExtension(file), Size = new FileInfo(file).Length, ModifyTime = File.GetLastWriteTime(file) });
                }
            }

            FileOrFolderInfos = files;
        }

        /// <summary>
        /// Only directory rows navigate; clicking a file row does nothing, so files are picked
        /// through Import instead.
        /// </summary>
        private void DataGridRowClick(object o)
        {
            try
            {
                var item = o as FileOrFolderInfo;
                if (item == null || string.IsNullOrEmpty(item.FullPath))
                {
                    return;
                }

                if (item.IsDirectory != true)
                {
                    return;
                }

                IsSelectPartition = false;
                Current_Path = item.FullPath;
                Obtain_Files(Current_Path);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"{StringResources.Share.StrOperateFail}{ex.Message}");
            }
        }

        /// <summary>
        /// Uses the same navigation rules as DataGridRowClick: only a directory entry with a
        /// non-empty FullPath is opened.
        /// </summary>
        private void TextChange(object o)
        {
            try
            {
                var item = o as FileOrFolderInfo;
                if (item == null || string.IsNullOrEmpty(item.FullPath))
                {
                    return;
                }

                if (item.IsDirectory != true)
                {
                    return;
                }

                IsSelectPartition = false;
                Current_Path = item.FullPath;
                Obtain_Files(Current_Path);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"{StringResources.Share.StrOperateFail}{ex.Message}");
            }
        }

        private void Back()
        {
            try
            {
                // At a drive root the path equals its own root, for example "C:\" gives
                // GetPathRoot "C:\", so there is no parent folder and the picker returns to the
                // partition list.
                if (string.IsNullOrEmpty(Current_Path) || Path.GetPathRoot(Current_Path) == Current_Path)
                {
                    BackMain();
                    return;
                }

                // Trimming the trailing backslash makes GetDirectoryName return the real parent:
                // "C:\a\b\" becomes "C:\a\b" and then "C:\a", while "C:\a" goes to "C:\".
                Current_Path = Path.GetDirectoryName(Current_Path.TrimEnd('\\'));
                Obtain_Files(Current_Path);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"{StringResources.Share.StrOperateFail}{ex.Message}");
            }
        }

        private void BackMain()
        {
            IsSelectPartition = true;
            Current_Path = null;
            Obtain_Files(Current_Path);
        }

        /// <summary>
        /// With no row passed, the currently open folder is the candidate. That lets a folder be
        /// imported from inside it.
        /// </summary>
        private void Import(object o)
        {
            try
            {
                var item = o as FileOrFolderInfo;
                var path = item != null ? item.FullPath : Current_Path;
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                // IsDirectory reads the file system attributes. A path that no longer exists
                // throws, and the catch below reports it.
                if (!IsSelectFolder && IsDirectory(path))
                {
                    return;
                }

                Check_FileOrFolder_Path = path;
                // The trailing backslash is trimmed so a folder path like "C:\a\" yields the name
                // "a" rather than an empty string.
                Current_FileOrFolderName = Path.GetFileName(path.TrimEnd('\\'));
                Extension = Path.GetExtension(path);
                // Setting DialogResult closes the window shown with ShowDialog; a null
                // TSMessageBox throws here and is reported by the catch.
                TSMessageBox.DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"{StringResources.Share.StrOperateFail}{ex.Message}");
            }
        }

        private void SelectFileOrFolder(object o)
        {
            try
            {
                // Opens a nested picker dialog modally, owned by the application's main window.
                var w = new SelectFileOrFolderDialog(@"c:", true, false, System.Windows.Application.Current.MainWindow, @"");
                var result = w.ShowDialog();
                if (result != true)
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show($"{StringResources.Share.StrOperateFail}{ex.Message}");
            }
        }

        /// <summary>
        /// Returns true when the attributes include Directory; File.GetAttributes throws for a
        /// missing path rather than returning false.
        /// </summary>
        public static bool IsDirectory(string path)
        {
            return File.GetAttributes(path).HasFlag(FileAttributes.Directory);
        }

    }
}
