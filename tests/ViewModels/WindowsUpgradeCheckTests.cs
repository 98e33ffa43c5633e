using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.ViewModels
{
    /// <summary>
    /// The upgrade check: what the partition helper reports, held against Windows 11's minimum.
    /// </summary>
    public class WindowsUpgradeCheckTests
    {
        private static UpdateCheckInfo Compliant()
        {
            return new UpdateCheckInfo
            {
                Bios_uefi = BIOSType.UEFI,
                Secure_boot = SecureBootType.Started,
                Tpm2_0 = TPMType.Support,
                Comp_cpu = CPUType.Support,
                Is_64cpu = true,
                Core_count = 4,
                Base_speed = 2400,
                Ram_size_gb = 8,
                TotalSize = 256,
                Is_DX12 = true,
                DiskTableType = PartitionTableType.GPT,
                Is_64windows = WindowsType.Windows64,
            };
        }

        private static WinUpgradeCheckResultType Check(UpdateCheckInfo info, out List<NewShowSingleCheckInfo> items)
        {
            items = WindowsUpgradeVM.CheckUpgradeInfo(info);
            return WindowsUpgradeVM.GetCheckResultType(items);
        }

        [Fact]
        public void ACompliantComputerIsSupportedWithEveryPropertyPassed()
        {
            Assert.Equal(WinUpgradeCheckResultType.Support, Check(Compliant(), out List<NewShowSingleCheckInfo> items));
            Assert.Equal(12, items.Count);
            Assert.All(items, e => Assert.Equal((AttributeSupportType.Support, ""), (e.IsTrue, e.ErrorTip)));
        }

        [Fact]
        public void WhatFailsDecidesTheResult()
        {
            UpdateCheckInfo mbr = Compliant();
            mbr.DiskTableType = PartitionTableType.MBR;
            Assert.Equal(WinUpgradeCheckResultType.DiskHaveConvert, Check(mbr, out List<NewShowSingleCheckInfo> items));
            NewShowSingleCheckInfo disk = items.Single(e => e.IsTrue == AttributeSupportType.UnSupport);
            Assert.Equal((nameof(UpdateCheckInfo.DiskTableType), "MBR", "DiskTableType_NotMet"), (disk.LangKey, disk.Value, disk.ErrorTip));

            UpdateCheckInfo security = Compliant();
            security.Tpm2_0 = TPMType.UnSupport;
            security.Secure_boot = SecureBootType.UnSupport;
            Assert.Equal(WinUpgradeCheckResultType.ByPassedSupport, Check(security, out _));

            UpdateCheckInfo memory = Compliant();
            memory.Ram_size_gb = 2;
            memory.DiskTableType = PartitionTableType.MBR;
            Assert.Equal(WinUpgradeCheckResultType.NotSupport, Check(memory, out _));
        }

        [Fact]
        public void AnUnknownPropertyIsShownAsUnknownAndFailsNothing()
        {
            UpdateCheckInfo info = Compliant();
            info.Tpm2_0 = TPMType.Unknow;
            info.Secure_boot = SecureBootType.Unknow;
            Assert.Equal(WinUpgradeCheckResultType.Support, Check(info, out List<NewShowSingleCheckInfo> items));
            Assert.Equal(2, items.Count(e => e.IsTrue == AttributeSupportType.Unknow));
        }
    }
}
