using Microsoft.Win32;

namespace WindowsPartitionManager.Helper
{
    public static class ModifyDriverLetterHelper
    {
        /// <summary>
        /// Hides the drive from This PC: its letter's bit is set in Explorer's NoDrives policy.
        /// </summary>
        public static void NotShowPartitonToMy(string mountPoint)
        {
            if (string.IsNullOrEmpty(mountPoint) || !char.IsLetter(mountPoint[0]))
            {
                return;
            }
            int bit = 1 << (char.ToUpperInvariant(mountPoint[0]) - 'A');
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer"))
            {
                int noDrives = key.GetValue("NoDrives") is int value ? value : 0;
                key.SetValue("NoDrives", noDrives | bit, RegistryValueKind.DWord);
            }
        }
    }
}
