// Stand-in for the outside base library TS.Base: its cache-folder helpers, plain file work.
using System;
using System.Globalization;
using System.IO;

namespace TS.Base
{
    public static class CacheHelper
    {
        /// <summary>
        /// The time as a folder-safe text, down to the second (e.g. 20240131T235959Z).
        /// </summary>
        public static string GetFormatUTCTime(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Removes the folder with all it holds, then creates it empty.
        /// </summary>
        public static void DeleteAndCreateDriectory(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Copies the folder's files and subfolders below the target folder, overwriting files of the
        /// same name; a source that does not exist copies nothing.
        /// </summary>
        public static void CopyDirectory(string source, string target)
        {
            if (!Directory.Exists(source))
            {
                return;
            }
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string folder in Directory.GetDirectories(source))
            {
                CopyDirectory(folder, Path.Combine(target, Path.GetFileName(folder)));
            }
        }
    }
}
