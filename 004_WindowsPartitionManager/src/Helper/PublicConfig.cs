using System;
using Microsoft.Win32;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Facts about the system the program runs on.
    /// </summary>
    public static class PublicConfig
    {
        /// <summary>
        /// Windows PE marks itself with the MiniNT control key.
        /// </summary>
        public static bool IsPE
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\MiniNT"))
                {
                    return key != null;
                }
            }
        }

        /// <summary>
        /// The full Windows version with the system's bitness, as "10.0.19045.0 x64".
        /// </summary>
        public static string OSVersionFullWithBitness => $"{Environment.OSVersion.Version} {(Environment.Is64BitOperatingSystem ? "x64" : "x86")}";
    }
}
