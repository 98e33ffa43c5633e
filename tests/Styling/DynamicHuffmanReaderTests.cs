using System.IO;
using System.IO.Compression;
using System.Text;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using Xunit;

namespace Tests.Styling
{
    public class DynamicHuffmanReaderTests
    {
        private static readonly byte[] Text = Encoding.ASCII.GetBytes(Repeat());

        private static string Repeat()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < 40; i++)
            {
                builder.Append("The partition table lists every volume. ");
                builder.Append("Bad sectors are mapped out by the scanner; ");
            }
            return builder.ToString();
        }

        private static byte[] Deflate(byte[] data)
        {
            using MemoryStream output = new MemoryStream();
            using (DeflateStream deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            return output.ToArray();
        }

        /// <summary>
        /// Reads the block header (BFINAL and BTYPE) and returns BTYPE.
        /// </summary>
        private static int DropBlockHeader(StreamManipulator input)
        {
            int header = input.PeekBits(3);
            input.DropBits(3);
            return header >> 1;
        }

        [Fact]
        public void ReadsTheTablesOfADynamicBlockAndDecodesItsLiterals()
        {
            byte[] compressed = Deflate(Text);
            StreamManipulator input = new StreamManipulator();
            // Only the first bytes at first: the reader asks for more, then resumes where it stopped.
            input.SetInput(compressed, 0, 5);
            Assert.Equal(2, DropBlockHeader(input));
            DynamicHuffmanReader reader = new DynamicHuffmanReader(input);

            Assert.False(reader.AttemptRead());
            input.SetInput(compressed, 5, compressed.Length - 5);
            Assert.True(reader.AttemptRead());

            StringBuilder decoded = new StringBuilder();
            int symbol;
            while ((symbol = reader.LiteralLengthTree.GetSymbol(input)) < 256)
            {
                decoded.Append((char)symbol);
            }
            Assert.NotEqual(0, decoded.Length);
            Assert.StartsWith(decoded.ToString(), Encoding.ASCII.GetString(Text));
            Assert.NotNull(reader.DistanceTree);
        }

        [Fact]
        public void RejectsTooManyLiteralCodes()
        {
            StreamManipulator input = new StreamManipulator();
            // HLIT = 31 gives 288 literal codes; at most 286 are allowed.
            input.SetInput(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0, 4);
            DynamicHuffmanReader reader = new DynamicHuffmanReader(input);

            ValueOutOfRangeException error = Assert.Throws<ValueOutOfRangeException>(() => reader.AttemptRead());
            Assert.Contains("HLIT", error.Message);
        }
    }
}
