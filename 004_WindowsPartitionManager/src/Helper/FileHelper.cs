using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Helper
{
    public static class FileHelper
    {
        /// <summary>
        /// Reads an object stored as JSON text; the text names the stored type where it is one
        /// derived from T.
        /// </summary>
        public static T ReadAsStreamingText<T>(string path, FileMode mode, FileAccess access, Encoding encoding)
        {
            using (var reader = new StreamReader(new FileStream(path, mode, access), encoding))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd(), new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
            }
        }

        /// <summary>
        /// The file exists; a relative path is taken from the system folder.
        /// </summary>
        public static bool SystemFileExists(string path)
        {
            return File.Exists(Path.IsPathRooted(path) ? path : Path.Combine(Environment.SystemDirectory, path));
        }
    }
}
