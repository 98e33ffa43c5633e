/*
 * Holds one message from the smartctl report, with its text and a severity label, both null when
 * absent.
 */
using Newtonsoft.Json;
using System;

namespace WindowsPartitionManager.Models
{
    public class SmartctlMessage
    {
        [JsonProperty(PropertyName = "string")]
        public string String { get; set; } = null;
        [JsonProperty(PropertyName = "severity")]
        public string Severity { get; set; } = null;
    }
}
