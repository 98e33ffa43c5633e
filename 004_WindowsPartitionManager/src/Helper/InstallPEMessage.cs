namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The state the PE install shares with its screens.
    /// </summary>
    public static class InstallPEMessage
    {
        /// <summary>
        /// Whether the PE image still has to be downloaded before it is written.
        /// </summary>
        public static bool bShouldDownLoadIso;

        /// <summary>
        /// The repair window while one runs; null otherwise.
        /// </summary>
        public static PERepairWindow PERepairWin { get; set; }

        public class PERepairWindow
        {
            /// <summary>
            /// The repair's progress, up to TrackNodeProgress.TotalProgressValue.
            /// </summary>
            public int PrgInfo { get; set; }
        }
    }
}
