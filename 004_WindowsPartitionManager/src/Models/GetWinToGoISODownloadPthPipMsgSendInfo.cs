/*
 * Builds the JSON request for an ISO download path; unless callers set them, language, edition
 * type and architecture are sent as 38, 1 and 1.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    public class GetWinToGoISODownloadPthPipMsgSendInfo
    {
        [JsonProperty("xml_file_path")]
        public string Xml_file_path { get; set; }

        [JsonProperty("version")]
        public int Version { get; set; }

        [JsonProperty("language")]
        public int Language { get; set; } = 38;

        [JsonProperty("edition_type")]
        public int Edition_type { get; set; } = 1;

        [JsonProperty("architecture")]
        public int Architecture { get; set; } = 1;
    }
}
