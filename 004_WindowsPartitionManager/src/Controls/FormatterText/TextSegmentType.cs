namespace WindowsPartitionManager.Controls.FormatterText
{
    /// <summary>
    /// The style a TextSegment is shown in.
    /// </summary>
    public enum TextSegmentType
    {
        Normal,
        Bold,
        Italic,
        Highlight,
        Link
    }
}
