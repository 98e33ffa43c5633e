using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Lists what a volume holds, one folder at a time, for the partition preview. The volume is
    /// read through its mount point; the disk only says where the volume lies.
    /// </summary>
    public class DiskQueryEngine
    {
        private readonly Volume _volume;

        public DiskQueryEngine(Volume volume, DiskInfo disk)
        {
            _volume = volume;
        }

        /// <summary>
        /// The folder (the volume's root when null), its Children filled with the folders and/or
        /// files it holds as the type asks, and ChildCount2 counting them; each listed folder
        /// carries the count of its own entries; the folder tells that its Children changed. Entries
        /// that cannot be read are left out, and a volume without a mount point lists nothing.
        /// </summary>
        public List<DiskBase> DoQuery(ScanDataType type, DiskFolder folder)
        {
            if (folder == null)
            {
                string root = string.IsNullOrEmpty(_volume.Mount_point) ? null : PEConfigHelper.DriveRoot(_volume.Mount_point);
                folder = new DiskFolder { FileName = _volume.Mount_point, FullPath = root, MountPoint = _volume.Mount_point, IsFolder = true };
            }
            folder.Children = new ObservableCollection<DiskBase>();
            if (folder.FullPath != null)
            {
                var options = new EnumerationOptions();
                var directory = new DirectoryInfo(folder.FullPath);
                if (type.HasFlag(ScanDataType.Folder))
                {
                    foreach (DirectoryInfo sub in directory.EnumerateDirectories("*", options))
                    {
                        folder.Children.Add(new DiskFolder { FileName = sub.Name, FullPath = sub.FullName, MountPoint = folder.MountPoint, IsFolder = true, Level = (ushort)(folder.Level + 1), ChildCount2 = sub.EnumerateFileSystemInfos("*", options).Count() });
                    }
                }
                if (type.HasFlag(ScanDataType.File))
                {
                    foreach (FileInfo file in directory.EnumerateFiles("*", options))
                    {
                        folder.Children.Add(new DiskFile { FileName = file.Name, FullPath = file.FullName, MountPoint = folder.MountPoint, Level = (ushort)(folder.Level + 1), Total = file.Length });
                    }
                }
            }
            folder.ChildCount2 = folder.Children.Count;
            folder.IsHasChildItems = folder.Children.Count > 0;
            folder.RaisePropertyChanged(nameof(folder.Children));
            return new List<DiskBase> { folder };
        }
    }
}
