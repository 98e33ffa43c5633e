using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    public static class FormatUtil
    {
        /// <summary>
        /// Sizes are shown again in the unit picked automatically; with refreshDisks the disks are
        /// read anew too, so their bars are drawn to the new scale.
        /// </summary>
        public static void RedisplayFormatUnitAndDisksScale(bool refreshDisks)
        {
            GlobalVariable.SizeUnitSelectedValue = SizeUnit.Auto;
            if (refreshDisks)
            {
                HardwareHelper.RefreshHardware();
            }
        }
    }
}
