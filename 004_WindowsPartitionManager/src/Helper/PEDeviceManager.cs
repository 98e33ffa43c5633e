/*
 * Lists physical disks and writes ISO images to them. RefreshDevices reads every Win32_DiskDrive
 * instance through WMI, maps its properties into a DiskInfo, links partitions to drive letters and
 * caches the resulting DeviceInfo list in Devices. BurnDVD drives IMAPI2 directly: it erases the
 * media, writes the image, then opens the tray. BurnUSB instead hands the WMI disk index and image
 * path to a named-pipe service. Failures are logged and end as an empty list, false, or -1 with a
 * BurnErrorCode rather than escaping to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Text;
using NLog;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static partial class PEDeviceManager
    {
        #region DllImport  

        /// <summary>
        /// Cdecl with the default ANSI marshaling, so diskName reaches the native side as a
        /// null-terminated single-byte string.
        /// </summary>
        [DllImport("DiskUtil.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static int ActiveDrivePartition(
        string diskName);

        /// <summary>
        /// Same convention as above: the three strings go out as ANSI and the two ints are passed
        /// by value.
        /// </summary>
        [DllImport("DiskUtil.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static int BurnBootableCD(
            string diskName,
            string isoName,
            string isoMode,
            int nCacheSize,
            int nNumberOfBuffers);

        /// <summary>
        /// CharSet.Unicode makes the runtime bind the wide-character export and pass the command as
        /// UTF-16; the caller supplies the reply buffer and its capacity in cchReturn.
        /// </summary>
        [DllImport("winmm.dll", CharSet = CharSet.Unicode)]
        private static extern int mciSendString(
            string lpszCommand,
            StringBuilder lpszReturnString,
            int cchReturn,
            IntPtr hwndCallback);

        #endregion

        /// <summary>
        /// One NLog logger named after this class, shared by every method here.
        /// </summary>
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Null until RefreshDevices first runs; after that it always holds a list, possibly empty,
        /// because GetCurrentDevices never returns null.
        /// </summary>
        public static List<DeviceInfo> Devices { get; private set; }
        /// <summary>
        /// Replaces the whole list rather than merging, so any reference held to the old list keeps
        /// the old snapshot.
        /// </summary>
        public static void RefreshDevices()
        {
            Devices = GetCurrentDevices();
        }

        /// <summary>
        /// This attribute lets the catch below also receive corrupted-state exceptions, such as
        /// access violations, which the runtime otherwise does not deliver to managed catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private static List<DeviceInfo> GetCurrentDevices()
        {
            try
            {
                return GetCurrentDevicesImpl();
            }
            catch (Exception e)
            {
                // A failure part-way discards the disks already read, so the caller gets an empty
                // list rather than a partial one.
                logger.Error(e);
                return new List<DeviceInfo>();
            }
        }


        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private static List<DeviceInfo> GetCurrentDevicesImpl()
        {
            var list = new List<DeviceInfo>();

            // Each disk instance's properties are walked by name. Names the switch does not handle
            // are ignored, and a property that never appears leaves its DiskInfo field at its
            // default.
            ManagementClass classInstance = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection drives = classInstance.GetInstances();
            foreach (var drive in drives)
            {
                var diskInfo = new DiskInfo();
                foreach (var property in drive.Properties)
                {
                    switch (property.Name)
                    {
                        case "BytesPerSector":
                            diskInfo.BytesPerSector = Convert.ToInt32(property.Value);
                            break;
                        case "Caption":
                            diskInfo.Caption = Convert.ToString(property.Value);
                            break;
                        case "Description":
                            diskInfo.Description = Convert.ToString(property.Value);
                            break;
                        case "DeviceID":
                            diskInfo.DeviceID = Convert.ToString(property.Value);
                            break;
                        case "Index":
                            diskInfo.DiskIndex = Convert.ToInt32(property.Value);
                            break;
                        case "InterfaceType":
                            diskInfo.InterfaceType = Convert.ToString(property.Value);
                            break;
                        case "Manufacturer":
                            diskInfo.Manufacturer = Convert.ToString(property.Value);
                            break;
                        case "Model":
                            diskInfo.Model = Convert.ToString(property.Value);
                            break;
                        case "Name":
                            diskInfo.Name = Convert.ToString(property.Value);
                            break;
                        case "Partitions":
                            diskInfo.Partitions = Convert.ToInt32(property.Value);
                            break;
                        case "SCSIBus":
                            diskInfo.SCSIBus = Convert.ToInt32(property.Value);
                            break;
                        case "SCSILogicalUnit":
                            diskInfo.SCSILogicalUnit = Convert.ToInt32(property.Value);
                            break;
                        case "SCSIPort":
                            diskInfo.SCSIPort = Convert.ToInt32(property.Value);
                            break;
                        case "SCSITargetId":
                            diskInfo.SCSITargetId = Convert.ToInt32(property.Value);
                            break;
                        case "SectorsPerTrack":
                            diskInfo.SectorsPerTrack = Convert.ToInt32(property.Value);
                            break;
                        case "Signature":
                            // WMI gives Signature as an unsigned value; the unchecked cast keeps
                            // its bit pattern, so 4294967295 is stored as -1 instead of throwing
                            // OverflowException.
                            diskInfo.Signature = unchecked((int)Convert.ToUInt32(property.Value));
                            break;
                        case "Size":
                            // An explicit null check stores 0 when WMI reports no size.
                            if (property.Value != null)
                            {
                                diskInfo.Size = Convert.ToInt64(property.Value);
                            }
                            else
                            {
                                diskInfo.Size = 0;
                            }
                            break;
                        case "TotalCylinders":
                            diskInfo.TotalCylinders = Convert.ToInt64(property.Value);
                            break;
                        case "TotalHeads":
                            diskInfo.TotalHeads = Convert.ToInt32(property.Value);
                            break;
                        case "TotalSectors":
                            diskInfo.TotalSectors = Convert.ToInt64(property.Value);
                            break;
                        case "TotalTracks":
                            diskInfo.TotalTracks = Convert.ToInt64(property.Value);
                            break;
                        case "TracksPerCylinder":
                            diskInfo.TracksPerCylinder = Convert.ToInt32(property.Value);
                            break;
                    }
                }

                // A disk is listed only when a DeviceID property was seen. Convert.ToString turns
                // a null value into an empty string, so an empty DeviceID still passes this check.
                if (diskInfo.DeviceID != null)
                {
                    DeviceInfo deviceInfo = new DeviceInfo();
                    // DeviceIndex is the WMI Index. The same number is used in the partition query
                    // below and is sent as Device_num by BurnUSB.
                    deviceInfo.DeviceIndex = diskInfo.DiskIndex;
                    deviceInfo.DeviceName = diskInfo.Model;
                    deviceInfo.DevicePath = diskInfo.DeviceID;
                    deviceInfo.DiskInfo = diskInfo;
                    deviceInfo.Size = diskInfo.Size;
                    // Partitions is treated as a count of partitions numbered from 0. For example,
                    // with DiskIndex 1 and Partitions 2 the queries name 'Disk #1, Partition #0'
                    // and 'Disk #1, Partition #1'.
                    for (int i = 0; i < diskInfo.Partitions; i++)
                    {
                        // The letter of partition i of this disk, from the logical disk WMI links
                        // to it; 0 when it has none, which matches no root.
                        byte driveLetter = (byte)new ManagementObjectSearcher($"ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='Disk #{diskInfo.DiskIndex}, Partition #{i}'}} WHERE AssocClass = Win32_LogicalDiskToPartition")
                            .Get().Cast<ManagementObject>().Select(l => Convert.ToString(l["DeviceID"])[0]).FirstOrDefault();
                        // Of the mounted drives, keeps the one whose root matches the partition's
                        // letter, for example E:\ when driveLetter is 69. A drive is kept only
                        // when its letter is C or later and its type is network, removable or
                        // fixed.
                        var linq = (from d in System.IO.DriveInfo.GetDrives()
                                    let p = d.RootDirectory
                                    where (p.Name[0] >= 'C')
                                    where (d.DriveType == System.IO.DriveType.Network || d.DriveType == System.IO.DriveType.Removable || d.DriveType == System.IO.DriveType.Fixed) 
                                    where p.Name == $"{System.Text.Encoding.ASCII.GetString(new byte[] { driveLetter })}:\\"
                                    select d).ToList();

                        if (linq.Count > 0)
                        {
                            // Roots are appended with no separator, so partitions on E and F give
                            // "E:\F:\"; appending to a null PartitionsInfo yields just the root.
                            deviceInfo.PartitionsInfo = deviceInfo.PartitionsInfo + linq[0].RootDirectory.Name;
                        }
                    }

                    list.Add(deviceInfo);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns true only when the erase format accepts both the recorder and the media in it.
        /// The media check is skipped when the recorder check fails, and any failure while binding
        /// or querying returns false.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static bool CDDVDCanWritable(string rootDirectory)
        {
            try
            {
                IDiscRecorder2 discRecorder2 = new MsftDiscRecorder2Class();
                // IMAPI2 InitializeDiscRecorder takes a recorder unique ID, and rootDirectory is
                // passed to it unchanged.
                discRecorder2.InitializeDiscRecorder(rootDirectory);
                DiscFormat2Erase discFormat2Erase = new MsftDiscFormat2EraseClass();
                discFormat2Erase.Recorder = discRecorder2;
                discFormat2Erase.ClientName = "IMAPI2_Recorder_Erase";
                return discFormat2Erase.IsRecorderSupported(discRecorder2) && discFormat2Erase.IsCurrentMediaSupported(discRecorder2);
            }
            catch (Exception e)
            {
                logger.Error($"{e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Reports BD-ROM, BD-R and CD-ROM media types as multi-session.
        /// </summary>
        private static bool IsMultiSessionSupported(IMAPI_MEDIA_PHYSICAL_TYPE e)
        {
            return e == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDROM ||
                   e == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDR ||
                   e == IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDROM;
        }

        /// <summary>
        /// The steps run in a fixed order: check the image, bind a recorder, erase the media, write
        /// the image, then open the tray. The tray opens only when every earlier step succeeded.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static int BurnDVD(string targetDisk, string isoPath, out BurnErrorCode errorCode)
        {
            errorCode = 0;
            int result;
            try
            {
                if (!File.Exists(isoPath))
                {
                    errorCode = BurnErrorCode.ISO_FILE_NOT_FOUND;
                    throw new BurnException(LanguageHelper.GetString("MESSAGE_ISOFILE_NOTFOUND"));
                }
                IDiscRecorder2 discRecorder = new MsftDiscRecorder2Class();
                discRecorder.InitializeDiscRecorder(targetDisk);
                DiscFormat2Erase discFormat2Erase = new MsftDiscFormat2EraseClass();
                discFormat2Erase.Recorder = discRecorder;
                discFormat2Erase.ClientName = "IMAPI2_Recorder_Erase";
                // Erasing happens before the write, so whatever was on the disc is gone even if
                // the write later fails.
                discFormat2Erase.EraseMedia();

                FileStream isoImage = new FileStream(isoPath, FileMode.Open, FileAccess.Read);
                // IMAPI2 reads from a COM IStream, so the FileStream is wrapped before Write.
                IStream inputStream = new COMStreamWrapper(isoImage);
                DiscFormat2Data discFormat2Data = new MsftDiscFormat2DataClass();
                discFormat2Data.Recorder = discRecorder;
                discFormat2Data.ClientName = "IMAPI2_Recorder_Burn";
                // Closing the media means no later session can be appended after this write.
                discFormat2Data.ForceMediaToBeClosed = true;
                // The ISO file is already a finished disc image, so its bytes are written as they are.
                discFormat2Data.Write(inputStream);
                OpenDVDRW();
                result = 0;
            }
            catch (BurnException e)
            {
                // A BurnException without a specific code is reported as MEDIA_FORMAT_FAIL; any
                // other code passes through unchanged.
                if (BurnErrorCode.UNDEFINED_ERROR == e.ErrorCode)
                {
                    errorCode = BurnErrorCode.MEDIA_FORMAT_FAIL;
                }
                else
                {
                    errorCode = e.ErrorCode;
                }
                logger.Error($"errorcode={errorCode} {Environment.NewLine} StackTrace={e.ToString()} ");
                result = -1;
            }
            catch (Exception exception)
            {
                // Every failure that is not a BurnException, including COM errors from erase or
                // write, is reported as USB_FILE_COPY_FAILED.
                errorCode = BurnErrorCode.USB_FILE_COPY_FAILED;
                logger.Error($"{exception.Message}");
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// The partition helper writes the image onto the device; 0 on success, -1 with errorCode
        /// set on failure.
        /// </summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static int BurnUSB(DeviceInfo deviceInfo, string isoPath, out BurnErrorCode errorCode)
        {
            errorCode = 0;
            // Checked locally first, so a missing file fails without contacting the pipe service.
            if (!File.Exists(isoPath))
            {
                errorCode = BurnErrorCode.ISO_FILE_NOT_FOUND;
                return -1;
            }
            // .Result blocks the calling thread until the pipe request completes. The device is
            // identified by its WMI disk index, not by its path.
            PipeReturnResult<bool> result = NamedPipeClient.Instance.StartPEBurn(new StartBurnMsg { Device_num = deviceInfo.DeviceIndex, Image_path = isoPath }).Result;
            // Success needs both no transport error and Data true; either failure maps to
            // USB_FILE_COPY_FAILED.
            if (result.Error_code != ErrorCode.None || !result.Data)
            {
                errorCode = BurnErrorCode.USB_FILE_COPY_FAILED;
                logger.Error($"BurnUSB {deviceInfo.DevicePath} {isoPath}: {result.Error_code} {result.Message}");
                return -1;
            }
            return 0;
        }

        public static void OpenDVDRW()
        {
            try
            {
                StringBuilder s = new StringBuilder();
                // The command goes to the default cdaudio device with a zero-length reply buffer.
                // MCI reports errors through its return value rather than by throwing, so the
                // catch sees only failures of the call itself, such as a missing winmm.dll.
                mciSendString("SET CDAUDIO DOOR OPEN", s, 0, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
        }

        public static void CloseDVDRW()
        {
            try
            {
                StringBuilder s = new StringBuilder();
                // The same call as OpenDVDRW, but with the CLOSED command.
                mciSendString("SET CDAUDIO DOOR CLOSED", s, 0, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);

            }
        }
    }
}
