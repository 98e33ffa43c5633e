using Newtonsoft.Json;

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
    }
}
