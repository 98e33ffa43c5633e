using System.IO;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The files of one working folder, which is made when first needed.
    /// </summary>
    public class DirectoryGetter
    {
        private readonly string _path;

        /// <summary>
        /// The lost-partition recovery's folder, beside the program.
        /// </summary>
        public static DirectoryGetter Repair { get; } = new DirectoryGetter(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Repair"));

        public DirectoryGetter(string path)
        {
            _path = path;
        }

        public FileInfo GetFile(string name)
        {
            Directory.CreateDirectory(_path);
            return new FileInfo(Path.Combine(_path, name));
        }
    }
}
