using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The system facts and disk requests the clone pages share.
    /// </summary>
    public static class CmpHelper
    {
        /// <summary>
        /// UEFI when Windows started from UEFI firmware (its system disk is GPT), else legacy BIOS.
        /// </summary>
        public static BootModeType GetBootModeValue()
        {
            return Common.CommonHelper.GetSrcPartionTableTypeByRegistry() == PartitionTableType.GPT ? BootModeType.UEFI : BootModeType.LEGACY;
        }

        /// <summary>
        /// Carries out a disk request: a full re-creation of the disk records reads the disks again.
        /// </summary>
        public static void ClientIOOper(LibIO.IOMsgType request, string reason)
        {
            Log.LogInstance.Info("{0}: {1}", request, reason);
            if (request == LibIO.IOMsgType.BlockFullReCreate)
            {
                HardwareHelper.RefreshHardware();
            }
        }
    }

    public static class LibIO
    {
        public enum IOMsgType
        {
            BlockFullReCreate
        }
    }
}
