using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A version of a backup; each backup into the same folder counts one up.
    /// </summary>
    public class BackupVersionDocument
    {
        [JsonProperty("Version")]
        public int Version { get; set; }
    }
}
