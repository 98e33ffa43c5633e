using System;
using System.IO;
using Newtonsoft.Json;
using TS.Json;

namespace WindowsPartitionManager.Global
{
    /// <summary>
    /// JSON conversions shared by the helpers; Newtonsoft.Json does the work.
    /// </summary>
    public static class JsonHelper
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializeObjectToString(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Writes the object as JSON to createPath\filename, making the folder when missing.
        /// </summary>
        public static void ObjToJsonAndWriteJsonFile(object jsonData, string filename, string createPath)
        {
            Directory.CreateDirectory(createPath);
            File.WriteAllText(Path.Combine(createPath, filename), JsonConvert.SerializeObject(jsonData));
        }

        /// <summary>
        /// Writes the object as JSON with camel-case names; false when the file can't be written.
        /// </summary>
        public static bool ObjectToJsonFile(object obj, string jsonFile)
        {
            try
            {
                File.WriteAllText(jsonFile, obj.ToJson(TextCase.CamelCase));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
