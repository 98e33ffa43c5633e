using System;
using System.IO;
using System.Runtime.InteropServices;
using WindowsPartitionManager.Models.WinowsCleanModels;

namespace WindowsPartitionManager.Helpers
{
    /// <summary>
    /// Deletes what a junk entry names, and empties the recycle bin through the shell.
    /// </summary>
    public static class NativeMethodsHelper
    {
        private const uint SHERB_NOCONFIRMATION = 0x1;
        private const uint SHERB_NOPROGRESSUI = 0x2;
        private const uint SHERB_NOSOUND = 0x4;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHEmptyRecycleBin(IntPtr hwnd, string rootPath, uint flags);

        [DllImport("shell32.dll")]
        private static extern int SHUpdateRecycleBinIcon();

        /// <summary>
        /// Deletes the files in the entry's folder, and with subFolders the folders below it; the folder
        /// itself stays. With clearReadOnly, read-only files are deleted too. A file or folder in use is
        /// skipped.
        /// </summary>
        public static void DeleteFileAndDirectoy(WindowsGarbageInfo info, bool subFolders = false, bool clearReadOnly = false)
        {
            DirectoryInfo folder = new DirectoryInfo(info.Path);
            if (!folder.Exists)
            {
                return;
            }
            foreach (FileInfo file in folder.EnumerateFiles())
            {
                try
                {
                    if (clearReadOnly && file.IsReadOnly)
                    {
                        file.IsReadOnly = false;
                    }
                    file.Delete();
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                }
            }
            if (!subFolders)
            {
                return;
            }
            foreach (DirectoryInfo child in folder.EnumerateDirectories())
            {
                DeleteFileAndDirectoy(new WindowsGarbageInfo { Path = child.FullName }, true, clearReadOnly);
                try
                {
                    child.Delete();
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// Empties the recycle bin of the drive (of all drives for null), without asking.
        /// </summary>
        public static void handleRecycle(string rootPath = null)
        {
            SHEmptyRecycleBin(IntPtr.Zero, rootPath, SHERB_NOCONFIRMATION | SHERB_NOPROGRESSUI | SHERB_NOSOUND);
        }

        /// <summary>
        /// Shows the recycle bin empty on the desktop.
        /// </summary>
        public static void Bin()
        {
            SHUpdateRecycleBinIcon();
        }
    }
}
