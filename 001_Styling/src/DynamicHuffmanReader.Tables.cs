using System.Collections.Generic;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

internal sealed partial class DynamicHuffmanReader
{
    /// <summary>
    /// The order in which the code-length code lengths are stored (RFC 1951, 3.2.7).
    /// </summary>
    private static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    private readonly StreamManipulator bitInput;
    private readonly IEnumerator<bool> state;

    private int literalCount;
    private int distanceCount;
    private int codeLengthCount;

    /// <summary>
    /// Holds the code-length code lengths first, then the literal and distance lengths; room for
    /// 286 + 30 codes. One reader reads one block header.
    /// </summary>
    private byte[] codeLengths = new byte[316];

    private InflaterHuffmanTree literalTree;
    private InflaterHuffmanTree distanceTree;

    public DynamicHuffmanReader(StreamManipulator input)
    {
        bitInput = input;
        state = ReadDynamicTables().GetEnumerator();
    }

    /// <summary>
    /// Reads on as far as the input goes. False means more input is needed; true means both trees
    /// are built.
    /// </summary>
    public bool AttemptRead()
    {
        return !state.MoveNext() || state.Current;
    }

    public InflaterHuffmanTree LiteralLengthTree
    {
        get
        {
            if (literalTree == null)
            {
                throw new StreamDecodingException("Header not yet read");
            }
            return literalTree;
        }
    }

    public InflaterHuffmanTree DistanceTree
    {
        get
        {
            if (distanceTree == null)
            {
                throw new StreamDecodingException("Header not yet read");
            }
            return distanceTree;
        }
    }
}
