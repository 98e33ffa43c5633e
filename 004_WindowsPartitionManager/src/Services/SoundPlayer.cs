using System.Media;

namespace WindowsPartitionManager.Services
{
    /// <summary>
    /// The sounds of the Windows install.
    /// </summary>
    public static class SoundPlayer
    {
        /// <summary>
        /// Plays the system's information sound when Windows is installed.
        /// </summary>
        public static void WinInstallSuccessPlayToInfomation()
        {
            SystemSounds.Asterisk.Play();
        }
    }
}
