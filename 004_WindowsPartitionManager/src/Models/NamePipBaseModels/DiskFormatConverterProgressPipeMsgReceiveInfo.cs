/*
 * Maps a JSON object onto two integers. Newtonsoft.Json reads and writes them under the keys
 * "progress" and "total". A key missing on read leaves its value at 0.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.NamePipBaseModels
{
    public class DiskFormatConverterProgressPipeMsgReceiveInfo
    {
        private int _Progress_Value;
        [JsonProperty("progress")]
        public int Progress_Value { get { return _Progress_Value; } set { _Progress_Value = value; } }

        private int _Total_Value;
        [JsonProperty("total")]
        public int Total_Value { get { return _Total_Value; } set { _Total_Value = value; } }
    }
}
