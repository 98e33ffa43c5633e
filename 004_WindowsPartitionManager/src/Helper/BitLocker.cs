using System;
using System.Collections.Generic;
using System.Management;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.NamePipBaseModels;

namespace WindowsPartitionManager.Helper
{
    public class BitLocker
    {
        #region singleton stuff

        /// <summary>
        /// Private so that Instance is the only way to get one.
        /// </summary>
        private BitLocker() { }

        private static BitLocker _instance;

        private static readonly object _objLock = new object();

        public static BitLocker Instance
        {
            get
            {
                // This first check skips the lock once the instance exists.
                if (_instance == null)
                {
                    lock (_objLock)
                    {
                        // Checked again under the lock, because another thread may have created
                        // the instance while this one waited.
                        if (_instance == null)
                        {
                            _instance = new BitLocker();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion singleton stuff

        /// <summary>
        /// Windows answers BitLocker calls through the Win32_EncryptableVolume class of this scope.
        /// </summary>
        private const string Scope = @"root\CIMV2\Security\MicrosoftVolumeEncryption";

        /// <summary>
        /// FVE_E_FAILED_AUTHENTICATION and FVE_E_INVALID_PASSWORD_FORMAT: the key did not fit.
        /// </summary>
        private const uint WrongKey = 0x80310027, WrongKeyFormat = 0x80310033;

        /// <summary>
        /// The volume of each started removal (or encryption, Encrypt), by task id.
        /// </summary>
        private readonly Dictionary<int, (string Path, bool Encrypt)> _tasks = new Dictionary<int, (string Path, bool Encrypt)>();

        private static ManagementObject FindVolume(string where)
        {
            using (var searcher = new ManagementObjectSearcher(Scope, "SELECT * FROM Win32_EncryptableVolume WHERE " + where))
            {
                foreach (ManagementObject volume in searcher.Get())
                    return volume;
            }
            return null;
        }

        /// <summary>
        /// A drive such as "D", "D:" or "D:\" as the volume class writes it, "D:".
        /// </summary>
        private static ManagementObject FindByDrive(string drive)
        {
            return FindVolume("DriveLetter='" + drive.TrimEnd('\\').TrimEnd(':') + ":'");
        }

        /// <summary>
        /// No volume for a partition without a volume GUID path.
        /// </summary>
        private static ManagementObject FindByPath(string volumeGUIDPath)
        {
            return volumeGUIDPath == null ? null : FindVolume("DeviceID='" + volumeGUIDPath.Replace("\\", "\\\\") + "'");
        }

        private static uint Call(ManagementObject volume, string method, params object[] args)
        {
            if (volume == null)
                return uint.MaxValue;
            return Convert.ToUInt32(volume.InvokeMethod(method, args));
        }

        /// <summary>
        /// A recovery key is 48 digits in groups of six; anything else is read as a password.
        /// </summary>
        private static uint Unlock(ManagementObject volume, string key)
        {
            bool isRecoveryKey = key.Length == 55 && key.Replace("-", "").Length == 48;
            return Call(volume, isRecoveryKey ? "UnlockWithNumericalPassword" : "UnlockWithPassphrase", key);
        }

        public BitLockerUnlockResult UnlockBitLocker(string drive, string key)
        {
            uint code = Unlock(FindByDrive(drive), key);
            return new BitLockerUnlockResult
            {
                Success = code == 0,
                ErrorCode = code,
                ErrorMessage = code == 0 ? null : "Win32_EncryptableVolume unlock returned 0x" + code.ToString("X8"),
                Status = code == WrongKey || code == WrongKeyFormat ? BitLockerVolumeStatus.WrongPassword
                    : code == 0 ? BitLockerVolumeStatus.Unlocked : BitLockerVolumeStatus.Unknown
            };
        }

        public bool UnLockBitLocker(string volumeGUIDPath, string passWord)
        {
            return Unlock(FindByPath(volumeGUIDPath), passWord) == 0;
        }

        /// <summary>
        /// The volume's state: Locked while locked, otherwise its conversion state.
        /// </summary>
        public BitLockerVolumeInfo GetBitLockerVolume(string volumeGUIDPath)
        {
            var volume = FindByPath(volumeGUIDPath);
            var info = new BitLockerVolumeInfo { VolumePath = volumeGUIDPath, DeviceID = volumeGUIDPath, Status = BitLockerVolumeStatus.Unknown };
            if (volume == null)
                return info;
            info.DriveLetter = volume["DriveLetter"] as string;
            info.ProtectionStatus = Convert.ToString(volume["ProtectionStatus"]);
            var conversion = volume.InvokeMethod("GetConversionStatus", null, null);
            var lockStatus = volume.InvokeMethod("GetLockStatus", null, null);
            info.EncryptionPercentage = Convert.ToDouble(conversion["EncryptionPercentage"]);
            var states = new[] { BitLockerVolumeStatus.NotProtected, BitLockerVolumeStatus.FullyEncrypted, BitLockerVolumeStatus.EncryptionInProgress,
                BitLockerVolumeStatus.DecryptionInProgress, BitLockerVolumeStatus.EncryptionPaused, BitLockerVolumeStatus.DecryptionPaused };
            uint state = Convert.ToUInt32(conversion["ConversionStatus"]);
            info.Status = Convert.ToUInt32(lockStatus["LockStatus"]) == 1 ? BitLockerVolumeStatus.Locked
                : state < states.Length ? states[state] : BitLockerVolumeStatus.Unknown;
            info.IsBitLockerEnabled = info.Status != BitLockerVolumeStatus.NotProtected && info.Status != BitLockerVolumeStatus.Unknown;
            return info;
        }

        /// <summary>
        /// Has the base library search the key of a locked volume and unlock the volume with the
        /// key it finds; an empty answer (nothing found) when the base library gave none.
        /// </summary>
        public SearchUnLockBitLockerPipeMsgReceiveInfo SearchUnLockBitLocker(string volumeGUIDPath)
        {
            var request = new BaseLibCommunicationSendInfo<SearchUnLockBitLockerPipeMsgSendInfo>
            {
                Request_cmd = (int)SearchUnLockBitLocker_CmdType.StartBitlockerUnlock,
                Has_data = true,
                Data = new SearchUnLockBitLockerPipeMsgSendInfo { Volume_path = volumeGUIDPath }
            };
            NamePipeBaseLibrary.Instance.SendMsg(request.Json, out BaseLibCommunicationInfo<SearchUnLockBitLockerPipeMsgReceiveInfo> reply);
            return reply?.Data ?? new SearchUnLockBitLockerPipeMsgReceiveInfo();
        }

        public void SetBitLockerLock(BitLockerVolumeInfo volume)
        {
            Call(FindByPath(volume.DeviceID), "Lock", false);
        }

        public void RemoveBitLockerKeyProtectors(string volumeGUIDPath)
        {
            Call(FindByPath(volumeGUIDPath), "DeleteKeyProtectors");
        }

        /// <summary>
        /// Protects the volume with the password when one is given, then turns an interrupted
        /// protection's key protectors back on or starts encrypting.
        /// </summary>
        public void EnableBitLocker(string volumeGUIDPath, string passWord, bool isInterrupted)
        {
            var volume = FindByPath(volumeGUIDPath);
            if (passWord != null)
                Call(volume, "ProtectKeyWithPassphrase", null, passWord, null);
            Call(volume, isInterrupted ? "EnableKeyProtectors" : "Encrypt");
        }

        /// <summary>
        /// Starts removing BitLocker (manageBl false: decrypting) or turning it back on for each
        /// partition; gives a task id for each, 0 where Windows refused.
        /// </summary>
        public List<int> ManageBitlocker(List<PartitionInfo> partitions, bool manageBl)
        {
            var ids = new List<int>();
            foreach (var partition in partitions)
            {
                var volume = FindByDrive(partition.Mount_point);
                if (Call(volume, manageBl ? "Encrypt" : "Decrypt") != 0)
                {
                    ids.Add(0);
                    continue;
                }
                lock (_tasks)
                {
                    int id = _tasks.Count + 1;
                    _tasks.Add(id, ((string)volume["DeviceID"], manageBl));
                    ids.Add(id);
                }
            }
            return ids;
        }

        /// <summary>
        /// True once the volume of the task is fully decrypted (fully encrypted for an encryption).
        /// </summary>
        public bool IsBitlockerTaskFinished(int taskId)
        {
            (string Path, bool Encrypt) task;
            lock (_tasks)
            {
                if (!_tasks.TryGetValue(taskId, out task))
                    return false;
            }
            return GetBitLockerVolume(task.Path).Status == (task.Encrypt ? BitLockerVolumeStatus.FullyEncrypted : BitLockerVolumeStatus.NotProtected);
        }

        /// <summary>
        /// The volume GUID path of the volume whose BitLocker stopped a PE from being written;
        /// null while none did.
        /// </summary>
        public string PPNGuid { get; set; }

        /// <summary>
        /// A task, not yet started, that removes the key protectors of that volume.
        /// </summary>
        public System.Threading.Tasks.Task RemoveBitLockerInPE
        {
            get { return new System.Threading.Tasks.Task(() => RemoveBitLockerKeyProtectors(PPNGuid)); }
        }

        /// <summary>
        /// A task, not yet started, that asks for the key of that volume in the unlock window.
        /// </summary>
        public System.Threading.Tasks.Task PopBitLockerWinForm
        {
            get
            {
                return new System.Threading.Tasks.Task(() => System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    DialogHelper.ShowBitLockerUnLockDialog(new PartitionInfo { Device_id = PPNGuid })));
            }
        }
    }
}
