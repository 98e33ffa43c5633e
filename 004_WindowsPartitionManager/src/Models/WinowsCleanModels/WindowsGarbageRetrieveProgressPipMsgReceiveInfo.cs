/*
 * Progress update read with Newtonsoft.Json from the "percent_x100" key; the value is 0 when the
 * key is absent.
 */
using System;using System.Threading.Tasks;using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class WindowsGarbageRetrieveProgressPipMsgReceiveInfo
    {
        [JsonProperty("percent_x100")]
        public int Percent_x100
        {
            get;
            set;
        }
    }
}
