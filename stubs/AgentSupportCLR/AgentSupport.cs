// Stand-in for the outside library AgentSupportCLR: the Windows versions found on the drives.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace AgentSupportCLR
{
    public static class AgentSupport
    {
        /// <summary>
        /// Drive letter ("E:\") to the version of the Windows installed there, for every ready
        /// drive that holds one.
        /// </summary>
        public static Dictionary<string, string> GetExternalDiskSystemVersion()
        {
            Dictionary<string, string> versions = new Dictionary<string, string>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string kernel = Path.Combine(drive.Name, "Windows", "System32", "ntoskrnl.exe");
                if (drive.IsReady && File.Exists(kernel))
                {
                    versions[drive.Name] = FileVersionInfo.GetVersionInfo(kernel).ProductVersion;
                }
            }
            return versions;
        }
    }
}
