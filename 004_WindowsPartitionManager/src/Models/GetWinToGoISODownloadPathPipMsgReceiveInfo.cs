/*
 * Maps a JSON message describing one ISO image (path, name, language, edition, architecture, size,
 * hash) onto string properties, each bound to its lowercase key by Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    public class GetWinToGoISODownloadPathPipMsgReceiveInfo
    {
        [JsonProperty("filepath")]
        public string Filepath { get; set; }

        [JsonProperty("filename")]
        public string Filename { get; set; }

        [JsonProperty("languagecode")]
        public string Languagecode { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("edition")]
        public string Edition { get; set; }

        [JsonProperty("architecture")]
        public string Architecture { get; set; }

        /// <summary>
        /// Size is kept as text, so callers must parse it before doing arithmetic.
        /// </summary>
        [JsonProperty("size")]
        public string Size { get; set; }


        [JsonProperty("sha1")]
        public string Sha1 { get; set; }


        [JsonProperty("architectureloc")]
        public string Architectureloc { get; set; }


        [JsonProperty("editionloc")]
        public string Editionloc { get; set; }


        /// <summary>
        /// This yes/no field is also a string, holding whatever text the JSON carries.
        /// </summary>
        [JsonProperty("isretailonly")]
        public string Isretailonly { get; set; }
    }
}
