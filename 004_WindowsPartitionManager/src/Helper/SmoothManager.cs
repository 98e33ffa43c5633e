namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// How far the copy of the system disk to another disk (an SSD, say) has come.
    /// </summary>
    public enum MigrateDiskToSsd
    {
        NotStart,
        Processing,
        CopySuccess,
        CopyFail
    }

    /// <summary>
    /// Keeps the state of the system disk copy for the pages that report on it.
    /// </summary>
    public class SmoothManager
    {
        private static readonly SmoothManager instance = new SmoothManager();

        public static SmoothManager GetInstance()
        {
            return instance;
        }

        public MigrateDiskToSsd StartToSSDStatus { get; set; }
    }
}
