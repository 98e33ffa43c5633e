/*
 * Models the smartctl section of the report: the tool's version, its platform text, the arguments
 * it was run with, and any messages it emitted.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    public class SmartctlInfo
    {
        [JsonProperty(PropertyName = "version")]
        public List<int> Version { get; set; } = null;
        [JsonProperty(PropertyName = "platform_info")]
        public string Platform_info { get; set; } = null;
        [JsonProperty(PropertyName = "argv")]
        public List<string> Argv { get; set; } = null;
        [JsonProperty(PropertyName = "messages")]
        public List<SmartctlMessage> Messages { get; set; } = null;
        /// <summary>
        /// This is a plain int defaulting to 0, so a missing exit_status reads the same as a zero
        /// status.
        /// </summary>
        [JsonProperty(PropertyName = "exit_status")]
        public int Exit_status { get; set; } = 0;
    }
}
