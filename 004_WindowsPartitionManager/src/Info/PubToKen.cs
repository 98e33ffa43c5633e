namespace WindowsPartitionManager.Info
{
    /// <summary>
    /// Paths shared between the screens.
    /// </summary>
    public static class PubToKen
    {
        /// <summary>
        /// The mount point of the partition the program works on alone; null when there is none.
        /// </summary>
        public static string MonoPartPath { get; set; }
    }
}
