namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The head line over the current screen: its title and the text under it, in the current
    /// language and in English, and whether a progress bar runs in it.
    /// </summary>
    public class MainHead
    {
        public string HeadStr { get; set; }

        public string HeadStr_en { get; set; }

        public string ContentStr { get; set; }

        public string ContentStr_en { get; set; }

        public bool? ShowLoadingBar { get; set; }
    }
}
