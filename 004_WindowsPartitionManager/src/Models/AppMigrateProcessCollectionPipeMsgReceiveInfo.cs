using Newtonsoft.Json;
using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Represents a message received through a pipe containing information about application migration process collection.
    /// </summary>
    public class AppMigrateProcessCollectionPipeMsgReceiveInfo
    {
        /// <summary>
        /// Gets or sets the list of application information for the migration process collection.
        /// </summary>
        [JsonProperty("applications")]
        public List<WindowsAppInfo> Applications { get; set; } = new List<WindowsAppInfo>();
    }
}
