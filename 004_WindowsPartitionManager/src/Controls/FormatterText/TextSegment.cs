namespace WindowsPartitionManager.Controls.FormatterText
{
    /// <summary>
    /// One styled run of text produced by TextFormatter; the flags and link id describe how the
    /// whole run is shown.
    /// </summary>
    public class TextSegment
    {
        /// <summary>
        /// Segment text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Is text bold?
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// Is text highlighted?
        /// </summary>
        public bool IsHighlight { get; set; }

        /// <summary>
        /// Is a link?
        /// </summary>
        public bool IsLink { get; set; }

        /// <summary>
        /// Link id
        /// </summary>
        public string LinkId { get; set; }

        /// <summary>
        /// How the run is shown: a link before a highlight before bold text.
        /// </summary>
        public TextSegmentType Type => IsLink ? TextSegmentType.Link
            : IsHighlight ? TextSegmentType.Highlight
            : IsBold ? TextSegmentType.Bold
            : TextSegmentType.Normal;

        /// <summary>
        /// Is a link that runs the text block's LinkCommand?
        /// </summary>
        public bool IsCommand { get; set; }

        /// <summary>
        /// Parameter of LinkCommand for a command link
        /// </summary>
        public string Command { get; set; }
    }
}
