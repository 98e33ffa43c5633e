namespace WindowsPartitionManager.Views.Slider
{
    /// <summary>
    /// Constants of the slider texts.
    /// </summary>
    public static class C
    {
        /// <summary>
        /// Opens the accented part of an inline text, e.g. "Free &lt;font&gt;20 GB&lt;/font&gt;".
        /// </summary>
        public const string LeftFontTag = "<font>";

        /// <summary>
        /// Closes the accented part of an inline text.
        /// </summary>
        public const string RightFontTag = "</font>";
    }
}
