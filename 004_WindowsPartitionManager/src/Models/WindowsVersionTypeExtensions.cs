namespace WindowsPartitionManager.Models
{
    public static class WindowsVersionTypeExtensions
    {
        /// <summary>
        /// The version's display name; empty for WindowsX86.
        /// </summary>
        public static string ValueToString(this WindowsVersionType type)
        {
            switch (type)
            {
                case WindowsVersionType.Win11:
                    return "Windows 11";
                case WindowsVersionType.Win10:
                    return "Windows 10";
                case WindowsVersionType.Win81:
                    return "Windows 8.1";
                case WindowsVersionType.Win8:
                    return "Windows 8";
                case WindowsVersionType.Win7:
                    return "Windows 7";
                case WindowsVersionType.WinVista:
                    return "Windows Vista";
                case WindowsVersionType.Win2000:
                    return "Windows 2000";
                case WindowsVersionType.WindowsXP:
                    return "Windows XP";
                default:
                    return string.Empty;
            }
        }
    }
}
