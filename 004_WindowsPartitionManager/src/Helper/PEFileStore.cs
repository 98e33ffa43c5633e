using System;
using System.IO;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The JSON files the PE screens keep in the program's PE folder.
    /// </summary>
    public static class PEFileStore
    {
        public static string PathOf(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PE", name);
        }

        /// <summary>
        /// The stored value, or a new T when the file is missing or empty.
        /// </summary>
        public static T Read<T>(string name) where T : new()
        {
            string path = PathOf(name);
            return (File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : default(T)) ?? new T();
        }

        public static void Write(string name, object value)
        {
            string path = PathOf(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(value));
        }
    }
}
