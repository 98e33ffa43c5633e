using System.Collections.Generic;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Where each downloadable PE image can be found, kept between runs.
    /// </summary>
    public class PELocationConfig
    {
        private const string StoreName = "PELocationConfig.json";

        public static PELocationConfig Instance { get; } = new PELocationConfig();

        public List<PEDownLoadConfig> NetConfigCollection { get; set; } = new List<PEDownLoadConfig>();

        public void Load()
        {
            NetConfigCollection = PEFileStore.Read<List<PEDownLoadConfig>>(StoreName);
        }

        public void Save()
        {
            PEFileStore.Write(StoreName, NetConfigCollection);
        }
    }
}
