/*
 * Static members for machine, process, file and drive queries, plus CustomDriveInfo, a settable
 * record of one drive's letter, type, label, format and space figures, and DriveInfoType, which
 * selects what GetCustomDriveInfos should gather (Size unless the caller says otherwise). The
 * static constructor creates one shared Microsoft.VisualBasic.Devices.Computer before any member
 * first runs. If that creation throws, the exception is dropped and the field stays null, so any
 * code that reads _Computer must allow for null. _CustomDriveInfos is a mutable list shared across
 * the whole process.
 */
using Microsoft.VisualBasic.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Management;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Windows;

namespace WindowsPartitionManager.Helper
{
    public static class ComputerHelper
    {
        /// <summary>
        /// Set only in the static constructor; null if creating the Computer failed.
        /// </summary>
        readonly static Computer _Computer;
        /// <summary>
        /// No initializer and not readonly, so it is null until assigned, and every caller in the
        /// process shares it; nothing shown guards concurrent access.
        /// </summary>
        static List<CustomDriveInfo> _CustomDriveInfos;
        static ComputerHelper()
        {
            // The empty catch keeps the type initializer from failing: an exception escaping a
            // static constructor becomes a TypeInitializationException, and every later use of any
            // ComputerHelper member would then throw.
            try
            {
                _Computer = new Computer();
            }
            catch
            {
            }
        }

        public static string GetMachineGUID()
        {
            return default;
        }

        public static long GetCurrentProgressMemory()
        {
            return default;
        }

        public static void RenameFile(string file, string newName)
        {
        }

        public static string GetLocalDiskMaxFreeSpace(ulong minFreeSize, out ulong needSize, string exclusionPartName = null)
        {
            // An out parameter must be assigned on every path before the method returns, so
            // needSize is set first.
            needSize = default;
            return default;
        }

        /// <summary>
        /// On .NET Framework this attribute lets catch blocks in the method handle corrupted-state
        /// exceptions such as access violations; .NET Core and later ignore it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecuritySafeCritical]
        public static List<CustomDriveInfo> GetCustomDriveInfos(DriveInfoType infoType = DriveInfoType.Size, List<DriveType> dirveTypes = null)
        {
            return default;
        }

        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecuritySafeCritical]
        public static bool IsUSB(string letter)
        {
            return true;
        }

        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecuritySafeCritical]
        public static List<string> GetLetterByDeviceNumber(int deviceNumber)
        {
            return default;
        }

        /// <summary>
        /// 获取所有移动硬盘盘符名
        /// </summary>
        public static List<string> GetExternalHardDisks()
        {
            return default;
        }

        public static string GenerateMD5ForFile(string fileName)
        {
            return default;
        }

        public static int GetGPUCount()
        {
            return default;
        }

        public static List<string> GetUnallocatedLetters()
        {
            return default;
        }

        public static string GetUnallocatedLetter()
        {
            return default;
        }

        public static string GetSpecialFolder(Environment.SpecialFolder specialFolder)
        {
            return default;
        }

        /// <summary>
        /// Each property except RootDirectory is a plain get/set pass-through to its backing field,
        /// so callers fill an instance field by field.
        /// </summary>
        public class CustomDriveInfo
        {
            private string _Letter;
            private DriveType _DriveType;
            private string _VolumeName;
            private string _DriveFormat;
            /// <summary>
            /// Byte counts are ulong, so they cannot be negative.
            /// </summary>
            private ulong _AvailableFreeSpace;
            private ulong _TotalFreeSpace;
            private ulong _TotalSize;

            public string Letter { get { return _Letter; } set { _Letter = value; } }

            /// <summary>
            /// Get-only auto-property with no initializer, and no constructor in the class assigns
            /// it, so it reads null.
            /// </summary>
            public string RootDirectory { get; }

            public DriveType DriveType { get { return _DriveType; } set { _DriveType = value; } }

            public string VolumeName { get { return _VolumeName; } set { _VolumeName = value; } }

            /// <summary>
            /// 分区格式
            /// </summary>
            public string DriveFormat { get { return _DriveFormat; } set { _DriveFormat = value; } }

            /// <summary>
            /// 可用空闲空间
            /// </summary>
            public ulong AvailableFreeSpace { get { return _AvailableFreeSpace; } set { _AvailableFreeSpace = value; } }

            /// <summary>
            /// 总计可用空间
            /// </summary>
            public ulong TotalFreeSpace { get { return _TotalFreeSpace; } set { _TotalFreeSpace = value; } }

            /// <summary>
            /// 总共空间
            /// </summary>
            public ulong TotalSize { get { return _TotalSize; } set { _TotalSize = value; } }
        }
        /// <summary>
        /// Byte-backed; Size is 0, so default(DriveInfoType) and the default argument of
        /// GetCustomDriveInfos select the same value.
        /// </summary>
        public enum DriveInfoType : byte
        {
            Size = 0,
            Letter = 1,
            All = 2
        }
    }
}
