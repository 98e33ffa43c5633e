using System;
using System.Management;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class PartitionCreator
    {
        /// <summary>
        /// Brings the disk online and gives it an empty partition table of the type named (MBR or
        /// GPT) through the storage service; classNames names the class that answered.
        /// </summary>
        public static ErrorCode InitializeDisk(int diskNumber, out string classNames, string partitionTableType)
        {
            classNames = "MSFT_Disk";
            ManagementScope scope = new ManagementScope(@"\\.\root\Microsoft\Windows\Storage");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery($"SELECT * FROM MSFT_Disk WHERE Number = {diskNumber}")))
            {
                foreach (ManagementObject disk in searcher.Get())
                {
                    disk.InvokeMethod("Online", null);
                    ManagementBaseObject parameters = disk.GetMethodParameters("Initialize");
                    parameters["PartitionStyle"] = (ushort)(Enum.TryParse(partitionTableType, out PartitionTableType type) && type == PartitionTableType.MBR ? 1 : 2);
                    ManagementBaseObject result = disk.InvokeMethod("Initialize", parameters, null);
                    return Convert.ToUInt32(result["ReturnValue"]) == 0 ? ErrorCode.PARTITION_RESULT_SUCCESS : ErrorCode.Failed_SetDiskLayout;
                }
            }
            return ErrorCode.Failed_OpenDisk;
        }
    }
}
