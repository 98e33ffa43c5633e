using System.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// Writes the chosen PE image onto the disk handed out for it, and gives the written PE its
    /// description.
    /// </summary>
    public class PEBurnISOVMForm
    {
        public ErrorCode RetryAndReturn()
        {
            DiskInfo disk = CPCloudInfo.Instance.BurnDisk;
            if (disk == null || !disk.IsSelected)
            {
                return ErrorCode.Failed_BURNING_PARAMETER;
            }
            PEDeviceManager.RefreshDevices();
            PEDeviceManager.DeviceInfo device = PEDeviceManager.Devices.FirstOrDefault(e => e.DeviceIndex == disk.Index);
            if (device == null)
            {
                return ErrorCode.Failed_BURNING_PARAMETER;
            }
            if (PEDeviceManager.BurnUSB(device, GlobalData.Communicator.InternalCmd.BurnISOPath, out BurnErrorCode burnError) != 0)
            {
                switch (burnError)
                {
                    case BurnErrorCode.ISO_FILE_NOT_FOUND:
                        return ErrorCode.Failed_BURNING_ISO_ABN;
                    case BurnErrorCode.MEDIA_FORMAT_FAIL:
                        return ErrorCode.Failed_BURNING_FORMAT;
                    default:
                        return ErrorCode.Failed_BURNING_ISO_COPY;
                }
            }
            // The written PE finds its description on the disk's first lettered partition.
            HardwareHelper.RefreshHardware();
            string root = App.DiskInfoCollection.Disks.FirstOrDefault(e => e.Index == disk.Index)?.Partitions
                .Select(e => e.Mount_point).FirstOrDefault(e => e != null && e.Length >= 2 && e[1] == ':');
            if (root != null)
            {
                PEConfigHelper.GeneralConfigInfo(root);
            }
            return ErrorCode.NoError;
        }
    }

    /// <summary>
    /// The writing as the NewBatch8 layout shows it; it writes the same way.
    /// </summary>
    public class PEBurnISOVMForm192 : PEBurnISOVMForm
    {
    }
}
