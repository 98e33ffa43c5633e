using System.Diagnostics;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Builds the data-rescue tool's command line one argument at a time; each argument is
    /// " -name "value"", appended to the quoted path of the tool.
    /// </summary>
    public static class CommandBuilder
    {
        private static string Argument(string name, object value)
        {
            return $" -{name} \"{value}\"";
        }

        public static string DeployParmars(DeployCmdParmars parmars) => Argument("Deploy", parmars);

        public static string SPMFilte(SPMFilteEnum filte) => Argument("SPMFilte", filte);

        public static string DiskProtocolType(InterfaceType protocol) => Argument("DiskProtocol", (int)protocol);

        public static string DiskPartitionStyle(int style) => Argument("DiskPartitionStyle", style);

        public static string DiskLogicSectorSize(long sectorSize) => Argument("DiskLogicSectorSize", sectorSize);

        public static string BackupImgFile(string path) => Argument("BackupImgFile", path);

        public static string SaveDataDiskLetter(string letter) => Argument("SaveDataDiskLetter", letter);

        public static string PartitionGUID(string guid) => Argument("PartitionGUID", guid);

        public static string TargetDiskID(int diskId) => Argument("TargetDiskID", diskId);

        public static string TargetDiskSize(long size) => Argument("TargetDiskSize", size);

        public static string LogicalUsbSize(long size) => Argument("LogicalUsbSize", size);

        public static string SystemVersion(string version) => Argument("SystemVersion", version);

        public static string VMDOrVolumeSet(bool isVmd) => Argument("VMDOrVolumeSet", isVmd);

        /// <summary>
        /// Starts the command line: the quoted tool path, then its arguments.
        /// </summary>
        public static Process Run(this string commandLine)
        {
            string line = commandLine.TrimStart();
            int end = line.StartsWith("\"") ? line.IndexOf('"', 1) + 1 : line.IndexOf(' ');
            if (end <= 0)
            {
                end = line.Length;
            }
            return Process.Start(new ProcessStartInfo(line.Substring(0, end).Trim('"'), line.Substring(end).Trim()) { UseShellExecute = false });
        }
    }
}
