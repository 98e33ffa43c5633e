using System;
using System.Collections.Generic;
using System.Linq;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The upgrade check: the partition helper reads this computer's properties, each is held
    /// against what Windows 11 asks, and the results open in the check details.
    /// </summary>
    public partial class WindowsUpgradeVM
    {
        public WindowsUpgradeVM()
        {
            ExecuteStartUpgradeCheck = new DelegateCommand(StartUpgradeCheck);
        }

        public DelegateCommand ExecuteStartUpgradeCheck { get; }

        /// <summary>
        /// The results of the last check, one a property.
        /// </summary>
        public List<NewShowSingleCheckInfo> SingleCheckInfos { get; private set; }

        public WinUpgradeCheckResultType CheckResultType { get; private set; }

        private async void StartUpgradeCheck()
        {
            PipeReturnResult<UpdateCheckInfo> result;
            try
            {
                NamedPipeClient.Instance.CheckExistProcess();
                result = await NamedPipeClient.Instance.GetUpdateCheckInfo();
            }
            catch (Exception ex) when (ex is TimeoutException || ex is System.IO.IOException)
            {
                result = new PipeReturnResult<UpdateCheckInfo> { Error_code = ErrorCode.SrvCrash };
            }
            if (result.Error_code != ErrorCode.None || result.Data == null)
            {
                Common.MessageBox.Show(result.Error_code.ToString(), nameof(WinUpgradeCheckResultType), System.Windows.MessageBoxButton.OK, MsgType.Error);
                return;
            }
            SingleCheckInfos = CheckUpgradeInfo(result.Data);
            CheckResultType = GetCheckResultType(SingleCheckInfos);
            DialogHelper.ShowWinUpgradeCheckDetailsDialog(SingleCheckInfos, CheckResultType);
        }

        /// <summary>
        /// Each property against Windows 11's minimum: UEFI with secure boot, TPM 2.0, a supported
        /// 64-bit processor of 2 cores at 1 GHz, 4 GB of memory, 64 GB of disk, DirectX 12, a GPT disk
        /// and 64-bit Windows.
        /// </summary>
        internal static List<NewShowSingleCheckInfo> CheckUpgradeInfo(UpdateCheckInfo info)
        {
            return new List<NewShowSingleCheckInfo>
            {
                CheckItem(nameof(info.Bios_uefi), info.Bios_uefi, info.Bios_uefi == BIOSType.UEFI),
                CheckItem(nameof(info.Secure_boot), info.Secure_boot, info.Secure_boot == SecureBootType.Unknow ? null : info.Secure_boot == SecureBootType.Support || info.Secure_boot == SecureBootType.Started),
                CheckItem(nameof(info.Tpm2_0), info.Tpm2_0, info.Tpm2_0 == TPMType.Unknow ? null : info.Tpm2_0 == TPMType.Support),
                CheckItem(nameof(info.Comp_cpu), info.Comp_cpu, info.Comp_cpu == CPUType.Unknow ? null : info.Comp_cpu == CPUType.Support),
                CheckItem(nameof(info.Is_64cpu), info.Is_64cpu, info.Is_64cpu),
                CheckItem(nameof(info.Core_count), info.Core_count, info.Core_count >= 2),
                CheckItem(nameof(info.Base_speed), info.Base_speed, info.Base_speed >= 1000),
                CheckItem(nameof(info.Ram_size_gb), info.Ram_size_gb, info.Ram_size_gb >= 4),
                CheckItem(nameof(info.TotalSize), info.TotalSize, info.TotalSize >= 64),
                CheckItem(nameof(info.Is_DX12), info.Is_DX12, info.Is_DX12),
                CheckItem(nameof(info.DiskTableType), info.DiskTableType, info.DiskTableType == PartitionTableType.GPT),
                CheckItem(nameof(info.Is_64windows), info.Is_64windows, info.Is_64windows == WindowsType.Unkonw ? null : info.Is_64windows == WindowsType.Windows64),
            };
        }

        /// <summary>
        /// Supported when every property passes; the disk must be converted when only its MBR layout
        /// fails; the check can be bypassed when only the firmware security (secure boot, TPM) or
        /// the processor model fails; else not supported.
        /// </summary>
        internal static WinUpgradeCheckResultType GetCheckResultType(List<NewShowSingleCheckInfo> infos)
        {
            List<string> failed = infos.Where(e => e.IsTrue == AttributeSupportType.UnSupport).Select(e => e.LangKey).ToList();
            if (failed.Count == 0)
            {
                return WinUpgradeCheckResultType.Support;
            }
            if (failed.SequenceEqual(new[] { nameof(UpdateCheckInfo.DiskTableType) }))
            {
                return WinUpgradeCheckResultType.DiskHaveConvert;
            }
            string[] bypassable = { nameof(UpdateCheckInfo.Secure_boot), nameof(UpdateCheckInfo.Tpm2_0), nameof(UpdateCheckInfo.Comp_cpu) };
            return failed.All(bypassable.Contains) ? WinUpgradeCheckResultType.ByPassedSupport : WinUpgradeCheckResultType.NotSupport;
        }

        private static NewShowSingleCheckInfo CheckItem(string key, object value, bool? passed)
        {
            return new NewShowSingleCheckInfo
            {
                LangKey = key,
                Name = key,
                Value = value.ToString(),
                IsTrue = passed == null ? AttributeSupportType.Unknow : passed.Value ? AttributeSupportType.Support : AttributeSupportType.UnSupport,
                ErrorTip = passed == false ? key + "_NotMet" : string.Empty,
            };
        }
    }
}
