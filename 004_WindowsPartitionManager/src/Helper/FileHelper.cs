using System;
using System.IO;

namespace WindowsPartitionManager.Helper
{
    public static class FileHelper
    {
        /// <summary>
        /// The file exists; a relative path is taken from the system folder.
        /// </summary>
        public static bool SystemFileExists(string path)
        {
            return File.Exists(Path.IsPathRooted(path) ? path : Path.Combine(Environment.SystemDirectory, path));
        }
    }
}
