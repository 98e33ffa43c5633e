namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Fixed settings of the program.
    /// </summary>
    public static class AppSetting
    {
        public static class CommonCmd
        {
            /// <summary>
            /// The country codes that count as the Mexico region.
            /// </summary>
            public static string[] GetMexicoRegionCode()
            {
                return new[] { "MX" };
            }
        }
    }
}
