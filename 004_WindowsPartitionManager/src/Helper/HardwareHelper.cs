using System;
using System.Linq;
using System.Threading;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Reads the disks again; the pages' refresh button comes here.
    /// </summary>
    public static class HardwareHelper
    {
        /// <summary>
        /// Refreshes the disk enumeration, which republishes App.DiskInfoCollection; false when the
        /// enumeration helper could not be read.
        /// </summary>
        public static bool RefreshHardware()
        {
            try
            {
                return NameClientDiskEnum.Instance.RefreshDiskInfo().Result;
            }
            catch (Exception e)
            {
                LogManager.CommonLogger.Error(e, "RefreshHardware");
                return false;
            }
        }

        /// <summary>
        /// Reads the disks when none has been read yet, as a screen that lists them does on load.
        /// </summary>
        public static void ReadDisksIfNone()
        {
            if (App.DiskInfoCollection.Disks.Count == 0)
            {
                RefreshHardware();
            }
        }

        /// <summary>
        /// Gives Windows the seconds to find changed disks, then reads the disks.
        /// </summary>
        public static ReadDiskLibProto ReadDisk(int waitSeconds)
        {
            Thread.Sleep(TimeSpan.FromSeconds(waitSeconds));
            RefreshHardware();
            return new ReadDiskLibProto { Disks = App.DiskInfoCollection.Disks.ToList() };
        }
    }
}
