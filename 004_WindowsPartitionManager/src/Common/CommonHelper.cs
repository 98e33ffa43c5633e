using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// Rules the clone pages share about the running system and error codes.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// The partition style of the system disk, from the firmware type Windows recorded at
        /// start (PEFirmwareType: 1 BIOS, so MBR; 2 UEFI, so GPT).
        /// </summary>
        public static PartitionTableType GetSrcPartionTableTypeByRegistry()
        {
            object type = System.OperatingSystem.IsWindows()
                ? Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control", "PEFirmwareType", null)
                : null;
            return type is int value && value == 2 ? PartitionTableType.GPT : PartitionTableType.MBR;
        }

        /// <summary>
        /// Success and the user's own stop or cancel are not turned into an error message.
        /// </summary>
        public static bool IsNotConvertErrorCode(ErrorCode errorCode)
        {
            return errorCode == ErrorCode.None || errorCode == ErrorCode.Stop || errorCode == ErrorCode.Failed_USER_EXIT
                || errorCode == ErrorCode.USER_STOP || errorCode == ErrorCode.User_Cancel;
        }

        /// <summary>
        /// True when one of the partitions holds Windows.
        /// </summary>
        public static bool IsOSinPartition(IEnumerable<PartitionInfo> partitions)
        {
            return partitions.Any(e => e.Is_system_partition || !string.IsNullOrEmpty(e.WindowsVersion));
        }
    }
}
