using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The volume calls of Windows the PE restore page uses.
    /// </summary>
    public static class WindowsAPI
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable, out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, int volumeNameSize, out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags, StringBuilder fileSystemNameBuffer, int nFileSystemNameSize);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetDiskFreeSpaceW")]
        private static extern bool GetDiskFreeSpaceNative(string lpRootPathName, out uint lpSectorsPerCluster, out uint lpBytesPerSector, out uint lpNumberOfFreeClusters, out uint lpTotalNumberOfClusters);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool DefineDosDevice(int dwFlags, string lpDeviceName, string lpTargetPath);

        /// <summary>
        /// The volume's geometry as decimal text: sectors per cluster, bytes per sector, free and
        /// total clusters. The buffers stay empty when the volume can't be read.
        /// </summary>
        public static bool GetDiskFreeSpace(string rootPathName, StringBuilder sectorsPerCluster, StringBuilder bytesPerSector, StringBuilder freeClusters, StringBuilder totalClusters)
        {
            if (!GetDiskFreeSpaceNative(rootPathName, out uint cluster, out uint sector, out uint free, out uint total))
            {
                return false;
            }
            sectorsPerCluster.Append(cluster);
            bytesPerSector.Append(sector);
            freeClusters.Append(free);
            totalClusters.Append(total);
            return true;
        }

        /// <summary>
        /// Gives a partition whose letter is not in use a drive letter: the first free one is
        /// pointed at the partition's volume device, and mountpoint becomes that letter's root.
        /// </summary>
        public static void AssociatingDisks(ref string mountpoint, int partitionNumber)
        {
            if (!string.IsNullOrEmpty(mountpoint) && Directory.Exists(mountpoint))
            {
                return;
            }
            string used = string.Concat(DriveInfo.GetDrives().Select(e => char.ToUpperInvariant(e.Name[0])));
            char letter = "DEFGHIJKLMNOPQRSTUVWXYZ".FirstOrDefault(e => used.IndexOf(e) < 0);
            if (letter != default(char) && DefineDosDevice(0, letter + ":", @"\Device\HarddiskVolume" + partitionNumber))
            {
                mountpoint = letter + ":\\";
            }
        }
    }
}
