using System;
using System.IO;

namespace WindowsPartitionManager.Models
{
    public static class Utils
    {
        /// <summary>
        /// The folder under the user's local application data where the file lists are kept.
        /// </summary>
        public static string XmlFileDir()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WindowsPartitionManager", "Xml");
        }

        /// <summary>
        /// When the file was created, in local time.
        /// </summary>
        public static DateTime GetFileCreationTime(string path)
        {
            return File.GetCreationTime(path);
        }
    }
}
