using System.Collections.Generic;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The PE images offered for download, and the sites they come from.
    /// </summary>
    public class NetISOInfo
    {
        private const string StoreName = "NetISOInfo.json";

        public static NetISOInfo Instance { get; } = new NetISOInfo();

        public List<ISOInfo> ISOCollection { get; set; } = PEFileStore.Read<List<ISOInfo>>(StoreName);

        /// <summary>
        /// The download sites' PE entries as last fetched.
        /// </summary>
        public List<SitePEConfig> NetConfigCollection { get; set; } = PEFileStore.Read<List<SitePEConfig>>("SitePEConfig.json");

        public void SaveISOInfo()
        {
            PEFileStore.Write(StoreName, ISOCollection);
        }
    }
}
