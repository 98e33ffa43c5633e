namespace WindowsPartitionManager.Helper
{
    public static class ISOFileType
    {
        /// <summary>
        /// The path of a PE image that is still to be downloaded.
        /// </summary>
        public const string DownLoad = "**DownLoad";
    }
}
