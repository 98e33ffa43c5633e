using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager
{
    /// <summary>
    /// The local system disk, as the Windows operations (download, install, and upgrade while no disk
    /// is chosen) check it.
    /// </summary>
    public static class TSGlobal
    {
        private static LocalDisk selectedDisk = new LocalDisk(new DiskInfo());

        /// <summary>
        /// The system disk of the last disk enumeration; an empty disk before any disk is known.
        /// Read again when the enumeration gives another system disk.
        /// </summary>
        public static LocalDisk Selected_Local_Disk_die
        {
            get
            {
                DiskInfo disk = SystemDisk;
                if (disk != null && disk != selectedDisk.Disk)
                {
                    selectedDisk = new LocalDisk(disk);
                }
                return selectedDisk;
            }
        }

        /// <summary>
        /// True when the system disk holds an EFI system partition.
        /// </summary>
        public static bool IsOriDiskHasEFIPartition => SystemDisk?.Partitions.Any(e => e.Partition_type.HasFlag(PartitionType.EFI) || e.Partition_type.HasFlag(PartitionType.ESP)) == true;

        /// <summary>
        /// True when the Windows 11 install-requirement extension ships beside the program.
        /// </summary>
        public static bool HasWindows11_instl_rqmt_ext_file => File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Windows11_instl_rqmt_ext.dll"));

        private static DiskInfo SystemDisk => App.DiskInfoCollection.Disks.FirstOrDefault(e => e.Is_system_disk);

        public class LocalDisk
        {
            public LocalDisk(DiskInfo disk)
            {
                Disk = disk;
                PartitionsList = disk.Partitions.Select(e => new LocalPartition(e)).ToList();
            }

            /// <summary>
            /// True when Windows keeps at least one restore point.
            /// </summary>
            public bool HasRestorePoint
            {
                get
                {
                    try
                    {
                        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\default", "SELECT SequenceNumber FROM SystemRestore"))
                        {
                            return searcher.Get().Count > 0;
                        }
                    }
                    catch (Exception ex) when (ex is ManagementException || ex is PlatformNotSupportedException || ex is COMException)
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// The firmware the computer started from.
            /// </summary>
            public BIOSType SystemType => Services.BaseHardInfo.MsrMachineSetting.SystemInstallIsBios == MachineBiosPartitionType.BIOS_Support_MBR ? BIOSType.BIOS : BIOSType.UEFI;

            public DiskInfo Disk { get; }

            public bool IsGPTDisk => Disk.Dpt_type == PartitionTableType.GPT;

            public List<LocalPartition> PartitionsList { get; }

            public bool HasOSOnPartition => PartitionsList.Any(e => e.HasOSOnPartition);

            /// <summary>
            /// The maker the running Windows names as its OEM; empty when it names none.
            /// </summary>
            public string OEM => OperatingSystem.IsWindows()
                ? Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\OEMInformation", "Manufacturer", null) as string ?? string.Empty
                : string.Empty;
        }

        public class LocalPartition
        {
            public LocalPartition(PartitionInfo partition)
            {
                WindowsVersionInfo = ReadWindowsVersion(partition.Mount_point);
            }

            /// <summary>
            /// The Windows installed on the partition ("Windows 10", "Windows 11", ...); empty when none.
            /// </summary>
            public string WindowsVersionInfo { get; }

            public bool HasOSOnPartition => WindowsVersionInfo.Length > 0;

            /// <summary>
            /// Windows 11 keeps the major version 10 and starts at build 22000.
            /// </summary>
            private static string ReadWindowsVersion(string mountPoint)
            {
                string kernel = (mountPoint ?? "").TrimEnd('\\') + @"\Windows\System32\ntoskrnl.exe";
                if (string.IsNullOrEmpty(mountPoint) || !File.Exists(kernel))
                {
                    return string.Empty;
                }
                FileVersionInfo version = FileVersionInfo.GetVersionInfo(kernel);
                switch (version.FileMajorPart * 10 + version.FileMinorPart)
                {
                    case 100:
                        return version.FileBuildPart >= 22000 ? "Windows 11" : "Windows 10";
                    case 63:
                        return "Windows 8.1";
                    case 62:
                        return "Windows 8";
                    case 61:
                        return "Windows 7";
                    default:
                        return "Windows " + version.FileMajorPart + "." + version.FileMinorPart;
                }
            }
        }
    }
}
