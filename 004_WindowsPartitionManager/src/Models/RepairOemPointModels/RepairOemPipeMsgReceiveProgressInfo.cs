/*
 * Progress update read with Newtonsoft.Json from the "percentage" and "stage" keys; a key that is
 * absent leaves 0 or null.
 */
using System;using Newtonsoft.Json;using System.Threading.Tasks;namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    public class RepairOemPipeMsgReceiveProgressInfo
    {
        [JsonProperty("percentage")]
        public int Percentage
        {
            get;
            set;
        }

        [JsonProperty("stage")]
        public string Stage
        {
            get;
            set;
        }
    }
}
