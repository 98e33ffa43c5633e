/*
 * Reads the header of a DEFLATE dynamic Huffman block as a resumable iterator. It yields false
 * whenever the bit input runs short and continues from the same point on the next step. It yields
 * true once the literal/length and distance trees are built from the shared codeLengths buffer.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip.Compression;

internal sealed partial class DynamicHuffmanReader
{
    private IEnumerable<bool> ReadDynamicTables()
    {
        // As DEFLATE defines, the last argument is the base added to the raw bits, so 5 bits
        // reading 0 to 31 give 257 to 288 literal/length codes.
        while (!bitInput.TryGetBits(5, ref literalCount, 257))
        {
            yield return false;
        }
        while (!bitInput.TryGetBits(5, ref distanceCount, 1))
        {
            yield return false;
        }
        while (!bitInput.TryGetBits(4, ref codeLengthCount, 4))
        {
            yield return false;
        }
        int totalCodes = literalCount + distanceCount;
        if (literalCount > 286)
        {
            throw new ValueOutOfRangeException(@"HLIT");
        }
        if (distanceCount > 30)
        {
            throw new ValueOutOfRangeException(@"HDIST");
        }
        if (codeLengthCount > 19)
        {
            throw new ValueOutOfRangeException(@"HCLEN");
        }

        // Each 3-bit length goes to its permuted index, so the buffer holds code-length code
        // lengths until the loop below overwrites it.
        for (int i = 0; i < codeLengthCount; i++)
        {
            while (!bitInput.TryGetBits(3, ref codeLengths, CodeLengthOrder[i]))
            {
                yield return false;
            }
        }

        InflaterHuffmanTree codeLengthTree = new InflaterHuffmanTree(codeLengths);
        int codeIndex = 0;
        while (codeIndex < totalCodes)
        {
            int symbol;
            while ((symbol = codeLengthTree.GetSymbol(bitInput)) < 0)
            {
                yield return false;
            }

            if (symbol < 16)
            {
                codeLengths[codeIndex++] = (byte)symbol;
                continue;
            }

            int repeatCount = 0;
            byte repeatValue;
            // Symbol 16 repeats the previous length 3 to 6 times, 17 writes 3 to 10 zeros, and 18
            // writes 11 to 138 zeros; symbol 18 with extra bits 20 gives 31 zeros.
            if (symbol == 16)
            {
                if (codeIndex == 0)
                {
                    throw new StreamDecodingException(@"Repeating previous, but nothing to repeat");
                }
                repeatValue = codeLengths[codeIndex - 1];
                while (!bitInput.TryGetBits(2, ref repeatCount, 3))
                {
                    yield return false;
                }
            }
            else if (symbol == 17)
            {
                repeatValue = 0;
                while (!bitInput.TryGetBits(3, ref repeatCount, 3))
                {
                    yield return false;
                }
            }
            else
            {
                repeatValue = 0;
                while (!bitInput.TryGetBits(7, ref repeatCount, 11))
                {
                    yield return false;
                }
            }

            // A run may not pass the combined count, which keeps every write inside the two
            // alphabets.
            if (codeIndex + repeatCount > totalCodes)
            {
                throw new StreamDecodingException(@"Three more code lengths");
            }
            while (repeatCount-- > 0)
            {
                codeLengths[codeIndex++] = repeatValue;
            }
        }

        // Symbol 256 is the end-of-block code, so without a length for it the block could never
        // end.
        if (codeLengths[256] == 0)
        {
            throw new StreamDecodingException(@"Inflater doesn't support next block type 9 (OPCODE_EOD) not implemented");
        }
        literalTree = new InflaterHuffmanTree(new ArraySegment<byte>(codeLengths, 0, literalCount));
        distanceTree = new InflaterHuffmanTree(new ArraySegment<byte>(codeLengths, literalCount, distanceCount));
        yield return true;
    }
}
