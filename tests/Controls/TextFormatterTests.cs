using WindowsPartitionManager.Controls;
using WindowsPartitionManager.Controls.FormatterText;
using Xunit;

namespace Tests.Controls
{
    public class TextFormatterTests
    {
        [Fact]
        public void ParseReadsOneStyledSegment()
        {
            var segment = Assert.Single(TextFormatter.Parse(@"{\rtf1\b\fs20 Bold text}"));

            Assert.Equal("Bold text", segment.Text);
            Assert.True(segment.IsBold);
            Assert.Equal(TextSegmentType.Bold, segment.Type);
        }

        [Theory]
        [InlineData(@"{\rtf1 Plain}", "Plain", TextSegmentType.Normal)]
        [InlineData(@"{\rtf1\highlight1\b\fs20 Note}", "Note", TextSegmentType.Highlight)]
        [InlineData(@"{\rtf1\protect{open}\fs20 Help}", "Help", TextSegmentType.Link)]
        public void ParseSetsTheStyleFromTheControlWords(string input, string text, TextSegmentType type)
        {
            var segment = Assert.Single(TextFormatter.Parse(input));

            Assert.Equal(text, segment.Text);
            Assert.Equal(type, segment.Type);
        }

        [Fact]
        public void ParseTakesTheLinkIdFromTheBraces()
        {
            var segment = Assert.Single(TextFormatter.Parse(@"{\rtf1\protect{open}\fs20 Help}"));

            Assert.True(segment.IsLink);
            Assert.Equal("open", segment.LinkId);
        }

        [Theory]
        [InlineData(@"{\rtf1\b\fs20 Don\'27t}")]
        [InlineData(@"{\rtf1\protect{open}\fs20 Don\'27t}")]
        public void AnEscapedApostropheStaysInTheText(string input)
        {
            Assert.Equal("Don't", Assert.Single(TextFormatter.Parse(input)).Text);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("  ")]
        [InlineData("no rich text here")]
        public void ParseGivesNullWithoutTheWrapper(string input)
        {
            Assert.Null(TextFormatter.Parse(input));
        }

        [Theory]
        [InlineData(2d * 1024 * 1024 * 1024, "2G")]
        [InlineData(1.5d * 1024 * 1024, "1.5M")]
        [InlineData(3d * 1024 * 1024 * 1024 * 1024, "3T")]
        [InlineData(512d, "512")]
        public void AutoDisplayFormatUsesTheLargestBinaryUnit(double bytes, string text)
        {
            Assert.Equal(text, Stack.AutoDisplayFormat(bytes));
        }
    }
}
