using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The PE images of the maker's cloud, and the disk a PE image is written to.
    /// </summary>
    public class CPCloudInfo
    {
        public static CPCloudInfo Instance { get; } = new CPCloudInfo();

        /// <summary>
        /// The cloud images shown, those whose file is on this computer.
        /// </summary>
        public List<ISOInfo> ISOCollection { get; set; } = new List<ISOInfo>();

        /// <summary>
        /// The disk GetBurnDiskInfo handed out last; its IsSelected says whether it may be written.
        /// </summary>
        public DiskInfo BurnDisk { get; private set; }

        /// <summary>
        /// The cloud's images as this computer last kept them; the cloud itself is not asked.
        /// </summary>
        public List<ISOInfo> GetCPPEProgramInfos()
        {
            return PEFileStore.Read<List<ISOInfo>>("CPCloudInfo.json");
        }

        /// <summary>
        /// The disk the PE image goes to: the first external disk that is not the system disk;
        /// null when none is attached.
        /// </summary>
        public DiskInfo GetBurnDiskInfo()
        {
            HardwareHelper.RefreshHardware();
            BurnDisk = App.DiskInfoCollection.Disks.FirstOrDefault(e => e.Is_external && !e.Is_system_disk);
            return BurnDisk;
        }
    }
}
