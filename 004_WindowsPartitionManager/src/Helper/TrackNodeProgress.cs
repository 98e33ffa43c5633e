namespace WindowsPartitionManager.Helper
{
    public static class TrackNodeProgress
    {
        /// <summary>
        /// The progress value of a finished track.
        /// </summary>
        public const int TotalProgressValue = 100;
    }
}
