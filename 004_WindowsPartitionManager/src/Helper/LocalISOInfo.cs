using System.Collections.Generic;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The PE images kept on this computer.
    /// </summary>
    public class LocalISOInfo
    {
        private const string StoreName = "LocalISOInfo.json";

        public static LocalISOInfo Instance { get; } = new LocalISOInfo();

        /// <summary>
        /// The local images shown; SaveISOInfo keeps this list.
        /// </summary>
        public List<ISOInfo> ISOCollection { get; set; } = new List<ISOInfo>();

        /// <summary>
        /// The images kept: the saved list, then every image in the PE folder not on it.
        /// </summary>
        public List<ISOInfo> LocalIsoInfoCollection
        {
            get
            {
                List<ISOInfo> saved = PEFileStore.Read<List<ISOInfo>>(StoreName);
                string folder = Path.GetDirectoryName(PEFileStore.PathOf(StoreName));
                if (Directory.Exists(folder))
                {
                    saved.AddRange(Directory.GetFiles(folder, "*.iso")
                        .Where(e => !saved.Any(i => i.ISOPath == e))
                        .Select(e => new ISOInfo(e, ISOType.LocalISO)));
                }
                return saved;
            }
        }

        public void SaveISOInfo()
        {
            PEFileStore.Write(StoreName, ISOCollection);
        }
    }
}
