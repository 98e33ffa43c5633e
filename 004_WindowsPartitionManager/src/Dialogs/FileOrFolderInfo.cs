/*
 * Holds one row of the file picker: a plain mutable record of a directory entry's name, path,
 * size, kind, modify time and extension, with a selection flag and an optional child collection.
 * SelectFileOrFolderVM fills these from the file system, setting Size, Extension and ModifyTime
 * only for files. Folders keep the defaults: Size 0, null Extension and DateTime.MinValue.
 * FileFolderComparer orders them by IsDirectory and Size.
 */
using System;
using System.Collections.ObjectModel;

namespace WindowsPartitionManager.Dialogs
{
    public class FileOrFolderInfo
    {
        private string _Name;
        private string _FullPath;
        /// <summary>
        /// File length in bytes; left at 0 for directories.
        /// </summary>
        private long _Size;
        /// <summary>
        /// True only for entries created from Directory.GetDirectories; Import separately checks
        /// the path's attributes instead.
        /// </summary>
        private bool _IsDirectory;
        private bool _IsSelected;
        private DateTime _ModifyTime;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string FullPath
        {
            get { return _FullPath; }
            set { _FullPath = value; }
        }

        public long Size
        {
            get { return _Size; }
            set { _Size = value; }
        }

        public bool IsDirectory
        {
            get { return _IsDirectory; }
            set { _IsDirectory = value; }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        public DateTime ModifyTime
        {
            get { return _ModifyTime; }
            set { _ModifyTime = value; }
        }

        private string _Extension;
        public string Extension
        {
            get { return _Extension; }
            set { _Extension = value; }
        }

        ObservableCollection<FileOrFolderInfo> _Children;
        public ObservableCollection<FileOrFolderInfo> Children
        {
            get { return _Children; }
            set { _Children = value; }
        }

    }
}
