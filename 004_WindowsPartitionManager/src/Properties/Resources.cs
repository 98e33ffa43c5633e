namespace WindowsPartitionManager.Properties
{
    /// <summary>
    /// The texts of the program's message boxes.
    /// </summary>
    public static class Resources
    {
        public const string MsgBox_DownloadErrorMsg = "The PE image could not be downloaded: ";

        public const string MsgBox_DownloadError404 = "The PE image is not on the server.";
    }
}
