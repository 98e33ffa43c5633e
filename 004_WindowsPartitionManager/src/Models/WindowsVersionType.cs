namespace WindowsPartitionManager.Models
{
    public enum WindowsVersionType
    {
        /// <summary>
        /// Newest first: Win11 is 0 and Win2000 is 6, so a larger value means an older version.
        /// </summary>
        Win11, Win10, Win81, Win8, Win7, WinVista, Win2000,
        WindowsXP,
        /// <summary>
        /// A version not told apart; it has no display text.
        /// </summary>
        WindowsX86,
        Windows10 = Win10,
        Windows8 = Win8,
        Windows7 = Win7,
        WindowsVista = WinVista
    }
}
