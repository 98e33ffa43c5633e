// Stand-in for the outside JSON library TS.Json: its object/string extensions, over Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TS.Json
{
    public enum TextCase
    {
        Default,
        CamelCase
    }

    public static class JsonExtensions
    {
        public static string ToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string ToJson(this object obj, TextCase textCase)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            if (textCase == TextCase.CamelCase)
            {
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            }
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// The table's rows as a JSON array of objects, one property a column.
        /// </summary>
        public static string EnhancedToJson(this System.Data.DataTable table)
        {
            return JsonConvert.SerializeObject(table);
        }
    }
}
