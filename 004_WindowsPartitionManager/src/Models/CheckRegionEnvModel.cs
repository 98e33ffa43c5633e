/*
 * Maps a JSON reply through Newtonsoft.Json: an outer numeric status and a message wrap a body of
 * network and location fields, each bound by its JsonProperty key rather than its C# name.
 */
using System;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    public class CheckRegionEnvHttpModel
    {
        [JsonProperty("status")]
        public Int32 Status { get; set; }

        [JsonProperty("msg")]
        public String Msg_Str { get; set; }

        /// <summary>
        /// Stays null when the reply has no "body" key.
        /// </summary>
        [JsonProperty("body")]
        public CheckRegionEnvModel Body_Data { get; set; }
    }

    public class CheckRegionEnvModel
    {
        [JsonProperty("as")]
        public String As_Str { get; set; }

        [JsonProperty("city")]
        public String City_Str { get; set; }

        [JsonProperty("country")]
        public String Country_Str { get; set; }

        [JsonProperty("countryCode")]
        public String Country_Code { get; set; }

        [JsonProperty("isp")]
        public String Isp_Str { get; set; }

        /// <summary>
        /// The "lat" and "lon" keys bind to 64-bit integers, not floating-point values.
        /// </summary>
        [JsonProperty("lat")]
        public Int64 Lat_Count { get; set; }

        [JsonProperty("lon")]
        public Int64 Lon_Count { get; set; }

        [JsonProperty("org")]
        public String Org_Str { get; set; }

        [JsonProperty("query")]
        public String Query_Str { get; set; }

        [JsonProperty("region")]
        public String Region_Str { get; set; }

        [JsonProperty("regionName")]
        public String Region_Name { get; set; }

        /// <summary>
        /// This is a text status inside the body, separate from the outer numeric Status.
        /// </summary>
        [JsonProperty("status")]
        public String Status_Str { get; set; }

        [JsonProperty("timezone")]
        public String Timezone_Str { get; set; }

        [JsonProperty("zip")]
        public String Zip_Str { get; set; }
    }
}
