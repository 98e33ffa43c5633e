using System.IO;

namespace WindowsPartitionManager.Helper
{
    public static class IOHelper
    {
        /// <summary>
        /// Makes the folder and any missing parent; an existing folder is left as it is.
        /// </summary>
        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
