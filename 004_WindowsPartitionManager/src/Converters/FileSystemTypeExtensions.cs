using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    public static class FileSystemTypeExtensions
    {
        /// <summary>
        /// A file system Windows reads and writes itself.
        /// </summary>
        public static bool IsSupported(this FileSystemType fileSystem)
        {
            return new FileSystemTypeConverter().IsMbrFileSystem(fileSystem.ToString());
        }
    }
}
