using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Helper
{
    public static class StreamingHelper
    {
        /// <summary>
        /// The records of type T a backup version keeps in its folder (the file named after the
        /// type, a JSON list); null when the version has none.
        /// </summary>
        public static List<T> GetStreamingGlobalInfo<T>(string pathDir)
        {
            string file = Path.Combine(pathDir, typeof(T).Name + ".json");
            return File.Exists(file) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(file)) : null;
        }
    }
}
