using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The file tree a disk-data parse builds: one record per file or folder, linked by parent id.
    /// </summary>
    public static partial class DataParseHelper
    {
        /// <summary>
        /// A parsed file; the counts and TotalSize sum up the subtree of a folder.
        /// </summary>
        public class DiskFile
        {
            public int Id { get; set; }
            /// <summary>
            /// The id of the parent folder; 0 for the root.
            /// </summary>
            public int Pid { get; set; }
            public string Name { get; set; }
            public bool IsFolder { get; set; }
            public bool IsDeleted { get; set; }
            public bool HasCompressed { get; set; }
            public long Size { get; set; }
            public long TotalSize { get; set; }
            public int FileCount { get; set; }
            public int DirectoryCount { get; set; }
        }

        public class DiskFolder : DiskFile
        {
            public DiskFolder()
            {
                IsFolder = true;
            }

            public List<DiskFile> Children { get; set; } = new List<DiskFile>();
            /// <summary>
            /// True on the root only.
            /// </summary>
            public bool IsCalSize { get; set; }
            public string DriveLetter { get; set; }
            public FileSystemType? FileSystem { get; set; }
        }

        /// <summary>
        /// Reads one record of the parse helper: a JSON object, a folder when IsFolder is true.
        /// </summary>
        private static class DataJsonParseHelper
        {
            public static DiskFile Convert(byte[] data)
            {
                JObject record = JObject.Parse(Encoding.UTF8.GetString(data));
                return record.Value<bool>(nameof(DiskFile.IsFolder)) ? record.ToObject<DiskFolder>() : record.ToObject<DiskFile>();
            }
        }

        public static class DataParseSetting
        {
            /// <summary>
            /// Leaves deleted files out of the tree.
            /// </summary>
            public static bool NoDeleted { get; set; }
        }

        public static class DataParseProgress
        {
            /// <summary>
            /// The bytes parsed so far; lock it while changing it.
            /// </summary>
            public static ProgressValue Progress { get; } = new ProgressValue();

            public class ProgressValue
            {
                public long Current { get; set; }

                public void Set(long value)
                {
                    lock (this)
                    {
                        Current = value;
                    }
                }
            }
        }

        /// <summary>
        /// Visits the items from the last to the first, so the action may remove the one it gets.
        /// </summary>
        private static void ForEachReverse<T>(this IList<T> items, Action<T> action)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                action(items[i]);
            }
        }
    }
}
