/*
 * Reply model read with Newtonsoft.Json from the "results" key; the list stays null when that key
 * is absent.
 */
using Newtonsoft.Json;using System;using System.Collections.Generic;using System.Threading.Tasks;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public class PartitionManagerCheckPartOccupyReceiveModels
    {
        [JsonProperty("results")]
        public List<PartitionManagerCheckPartOccupyReceiveData> Results
        {
            get;
            set;
        }
    }
}
