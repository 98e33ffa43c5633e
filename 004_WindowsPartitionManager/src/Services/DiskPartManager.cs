using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Services
{
    /// <summary>
    /// The disk Windows is being installed onto, as the deployment process asks for it.
    /// </summary>
    public static class DiskPartManager
    {
        public static DiskInfo InstallDisk { get; private set; }

        public static void DefineInstallDisk(DiskInfo disk)
        {
            InstallDisk = disk;
        }
    }
}
