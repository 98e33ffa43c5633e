/*
 * Computes MD5 digests in managed code and returns them as Base64 text with the trailing '='
 * padding removed, or, through the disk helpers, as raw bytes or hex. An instance keeps a
 * four-word chaining state, a 64-bit bit count and a 64-byte pending block. Update feeds bytes in
 * and runs Transform on each full 64-byte block, and Finalize pads the message, appends the bit
 * length and writes the 16-byte digest. Finalize clears the state, so an instance serves one
 * message only, and the static ComputeHash overloads run the whole sequence on a new instance.
 */
using System;
using System.Text;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// MD5Helper
    /// </summary>
    public class MD5Helper
    {
        /// <summary>
        /// Four 32-bit chaining words, changed by each Transform and written out little-endian as
        /// the digest.
        /// </summary>
        private uint[] _buffer;
        /// <summary>
        /// Message length in bits as a 64-bit value: index 0 holds the low 32 bits, index 1 the
        /// high 32 bits.
        /// </summary>
        private uint[] _count;
        /// <summary>
        /// Bytes of the current partial block; how many are filled is derived from _count, not
        /// stored separately.
        /// </summary>
        private byte[] _buffer1;

        public MD5Helper()
        {
            Initialize();
        }

        /// <summary>
        /// 通过MD5算法获取base64
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ComputeHash(string input)
        {
            // Encoding.ASCII turns every non-ASCII character into '?', so strings that differ only
            // in such characters give the same hash.
            var hasher = new MD5Helper();
            var inputBuffer = Encoding.ASCII.GetBytes(input);
            hasher.Update(inputBuffer, 0, inputBuffer.Length);
            var retval = new byte[16];
            hasher.Finalize(retval);
            return Base64Encode(retval);
        }

        /// <summary>
        /// 通过MD5算法获取base64
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ComputeHash(byte[] input)
        {
            // A null array fails at input.Length; an empty array hashes only the padding.
            var hasher = new MD5Helper();
            var inputBuffer = input;
            hasher.Update(inputBuffer, 0, inputBuffer.Length);
            var retval = new byte[16];
            hasher.Finalize(retval);
            return Base64Encode(retval);
        }

        /// <summary>
        /// A 16-byte digest encodes to 24 Base64 characters ending in '==', and splitting at '='
        /// keeps the first 22. Null or empty input gives null, not an empty string.
        /// </summary>
        private static string Base64Encode(byte[] e)
        {
            if (e == null || e.Length <= 0)
                return null;
            var o = Convert.ToBase64String(e);
            var s = o.Split('=');
            return s[0];
        }

        /// <summary>
        /// Bytes already pending sit at _buffer1[0..index). If the new data completes that block it
        /// is transformed, further whole 64-byte blocks are transformed straight from input, and
        /// any tail is copied to the pending buffer. Example: with 10 pending bytes and length 100,
        /// space is 54, that block is filled and transformed, the loop stops because 54 + 63 is not
        /// below 100, and the last 46 bytes go to _buffer1 from position 0.
        /// </summary>
        public void Update(byte[] input, int offset, int length)
        {
            uint i;
            int index = (int)((this._count[0] >> 3) & 0x3f);
            byte[] block = new byte[64];
            // The new count is built in a copy and stored only at the end, so index above reflects
            // the count before this call.
            uint[] arr = (uint[])this._count.Clone();

            // If the unsigned sum is smaller than the added bit count it wrapped, so one is
            // carried into the high word.
            if ((arr[0] = this._count[0] + ((uint)length << 3)) < ((uint)length << 3)) 
                arr[1]++;
            // length << 3 drops the top three bits of length; shifting right by 29 moves exactly
            // those bits into the high word.
            arr[1] = arr[1] + ((uint)length >> 29);

            int space = 0x40 - index;

            if (length >= space)
            {
                Array.Copy(input, offset, _buffer1, index, space);
                Transform(_buffer1);

                for (i = (uint)space; (i + 0x3f) < length; i += 0x40)
                {
                    Array.Copy(input, offset + (int)i, block, 0, 0x40);
                    Transform(block);
                }
                index = 0;
            }
            else
            {
                // The block is not filled, so nothing is transformed and all input is appended
                // after the pending bytes.
                i = 0;
            }
            // Buffer remaining input
            if (i < length)
            {
                Array.Copy(input, offset + (int)i, _buffer1, index, length - (int)i);
            }
            // Save byte count
            _count = arr;
        }

        /// <summary>
        /// The length is encoded before padding because the padding also passes through Update and
        /// raises _count. Padding is 0x80 then zeros, sized so the last block holds 56 bytes before
        /// the 8-byte length: 10 pending bytes give 46 padding bytes, 60 pending bytes give 60,
        /// filling one block and 56 bytes of the next. digest must hold at least 16 bytes.
        /// </summary>
        public void Finalize(byte[] digest)
        {
            byte[] data = new byte[8];
            uint size = ((_count[0] >> 3) & 0x3f);
            Encode(_count, data, 8);
            int padLength = size < 56 ? (int)(56 - size) : (int)(120 - size);
            byte[] padding = new byte[padLength];
            padding[0] = 0x80;
            Update(padding, 0, padLength);
            Update(data, 0, 8);
            Encode(_buffer, digest, 16);
            // After this, any further Update or Finalize on the instance throws
            // NullReferenceException.
            _buffer = null;
            _count = null;
            _buffer1 = null;
        }

        private void Initialize()
        {
            _buffer = new uint[4]
            {
                0x67452301, 0xefcdab89, 0x98badcfe, 0x10325476
            };
            _count = new uint[2] { 0, 0 };
            _buffer1 = new byte[64];
        }

        /// <summary>
        /// Reads the block as 16 little-endian words, mixes them into a working copy of the state
        /// in four rounds of 16 steps using FF, GG, HH and II in turn, then adds each result word
        /// back into _buffer modulo 2^32.
        /// </summary>
        private void Transform(byte[] block)
        {
            uint[] state = new uint[4];
            Array.Copy(_buffer, state, _buffer.Length);

            uint[] x = new uint[16];
            Decode(block, x, 64);

            state[0] = FF(state[0], state[1], state[2], state[3], x[0], 7, 0xd76aa478);
            state[3] = FF(state[3], state[0], state[1], state[2], x[1], 12, 0xe8c7b756);
            state[2] = FF(state[2], state[3], state[0], state[1], x[2], 17, 0x242070db);
            state[1] = FF(state[1], state[2], state[3], state[0], x[3], 22, 0xc1bdceee);
            state[0] = FF(state[0], state[1], state[2], state[3], x[4], 7, 0xf57c0faf);
            state[3] = FF(state[3], state[0], state[1], state[2], x[5], 12, 0x4787c62a);
            state[2] = FF(state[2], state[3], state[0], state[1], x[6], 17, 0xa8304613);
            state[1] = FF(state[1], state[2], state[3], state[0], x[7], 22, 0xfd469501);
            state[0] = FF(state[0], state[1], state[2], state[3], x[8], 7, 0x698098d8);
            state[3] = FF(state[3], state[0], state[1], state[2], x[9], 12, 0x8b44f7af);
            state[2] = FF(state[2], state[3], state[0], state[1], x[10], 17, 0xffff5bb1);
            state[1] = FF(state[1], state[2], state[3], state[0], x[11], 22, 0x895cd7be);
            state[0] = FF(state[0], state[1], state[2], state[3], x[12], 7, 0x6b901122);
            state[3] = FF(state[3], state[0], state[1], state[2], x[13], 12, 0xfd987193);
            state[2] = FF(state[2], state[3], state[0], state[1], x[14], 17, 0xa679438e);
            state[1] = FF(state[1], state[2], state[3], state[0], x[15], 22, 0x49b40821);
            state[0] = GG(state[0], state[1], state[2], state[3], x[1], 5, 0xf61e2562);
            state[3] = GG(state[3], state[0], state[1], state[2], x[6], 9, 0xc040b340);
            state[2] = GG(state[2], state[3], state[0], state[1], x[11], 14, 0x265e5a51);
            state[1] = GG(state[1], state[2], state[3], state[0], x[0], 20, 0xe9b6c7aa);
            state[0] = GG(state[0], state[1], state[2], state[3], x[5], 5, 0xd62f105d);
            state[3] = GG(state[3], state[0], state[1], state[2], x[10], 9, 0x02441453);
            state[2] = GG(state[2], state[3], state[0], state[1], x[15], 14, 0xd8a1e681);
            state[1] = GG(state[1], state[2], state[3], state[0], x[4], 20, 0xe7d3fbc8);
            state[0] = GG(state[0], state[1], state[2], state[3], x[9], 5, 0x21e1cde6);
            state[3] = GG(state[3], state[0], state[1], state[2], x[14], 9, 0xc33707d6);
            state[2] = GG(state[2], state[3], state[0], state[1], x[3], 14, 0xf4d50d87);
            state[1] = GG(state[1], state[2], state[3], state[0], x[8], 20, 0x455a14ed);
            state[0] = GG(state[0], state[1], state[2], state[3], x[13], 5, 0xa9e3e905);
            state[3] = GG(state[3], state[0], state[1], state[2], x[2], 9, 0xfcefa3f8);
            state[2] = GG(state[2], state[3], state[0], state[1], x[7], 14, 0x676f02d9);
            state[1] = GG(state[1], state[2], state[3], state[0], x[12], 20, 0x8d2a4c8a);
            state[0] = HH(state[0], state[1], state[2], state[3], x[5], 4, 0xfffa3942);
            state[3] = HH(state[3], state[0], state[1], state[2], x[8], 11, 0x8771f681);
            state[2] = HH(state[2], state[3], state[0], state[1], x[11], 16, 0x6d9d6122);
            state[1] = HH(state[1], state[2], state[3], state[0], x[14], 23, 0xfde5380c);
            state[0] = HH(state[0], state[1], state[2], state[3], x[1], 4, 0xa4beea44);
            state[3] = HH(state[3], state[0], state[1], state[2], x[4], 11, 0x4bdecfa9);
            state[2] = HH(state[2], state[3], state[0], state[1], x[7], 16, 0xf6bb4b60);
            state[1] = HH(state[1], state[2], state[3], state[0], x[10], 23, 0xbebfbc70);
            state[0] = HH(state[0], state[1], state[2], state[3], x[13], 4, 0x289b7ec6);
            state[3] = HH(state[3], state[0], state[1], state[2], x[0], 11, 0xeaa127fa);
            state[2] = HH(state[2], state[3], state[0], state[1], x[3], 16, 0xd4ef3085);
            state[1] = HH(state[1], state[2], state[3], state[0], x[6], 23, 0x04881d05);
            state[0] = HH(state[0], state[1], state[2], state[3], x[9], 4, 0xd9d4d039);
            state[3] = HH(state[3], state[0], state[1], state[2], x[12], 11, 0xe6db99e5);
            state[2] = HH(state[2], state[3], state[0], state[1], x[15], 16, 0x1fa27cf8);
            state[1] = HH(state[1], state[2], state[3], state[0], x[2], 23, 0xc4ac5665);
            state[0] = II(state[0], state[1], state[2], state[3], x[0], 6, 0xf4292244);
            state[3] = II(state[3], state[0], state[1], state[2], x[7], 10, 0x432aff97);
            state[2] = II(state[2], state[3], state[0], state[1], x[14], 15, 0xab9423a7);
            state[1] = II(state[1], state[2], state[3], state[0], x[5], 21, 0xfc93a039);
            state[0] = II(state[0], state[1], state[2], state[3], x[12], 6, 0x655b59c3);
            state[3] = II(state[3], state[0], state[1], state[2], x[3], 10, 0x8f0ccc92);
            state[2] = II(state[2], state[3], state[0], state[1], x[10], 15, 0xffeff47d);
            state[1] = II(state[1], state[2], state[3], state[0], x[1], 21, 0x85845dd1);
            state[0] = II(state[0], state[1], state[2], state[3], x[8], 6, 0x6fa87e4f);
            state[3] = II(state[3], state[0], state[1], state[2], x[15], 10, 0xfe2ce6e0);
            state[2] = II(state[2], state[3], state[0], state[1], x[6], 15, 0xa3014314);
            state[1] = II(state[1], state[2], state[3], state[0], x[13], 21, 0x4e0811a1);
            state[0] = II(state[0], state[1], state[2], state[3], x[4], 6, 0xf7537e82);
            state[3] = II(state[3], state[0], state[1], state[2], x[11], 10, 0xbd3af235);
            state[2] = II(state[2], state[3], state[0], state[1], x[2], 15, 0x2ad7d2bb);
            state[1] = II(state[1], state[2], state[3], state[0], x[9], 21, 0xeb86d391);
            _buffer[0] = unchecked(_buffer[0] + state[0]);
            _buffer[1] = unchecked(_buffer[1] + state[1]);
            _buffer[2] = unchecked(_buffer[2] + state[2]);
            _buffer[3] = unchecked(_buffer[3] + state[3]);
        }

        /// <summary>
        /// Reads s bytes as little-endian 32-bit words into o; o must hold s/4 words.
        /// </summary>
        private void Decode(byte[] e, uint[] o, int s)
        {
            for (int i = 0, j = 0; j < s; i++, j += 4)
                o[i] = ((uint)e[j]) | (((uint)e[j + 1]) << 8) | (((uint)e[j + 2]) << 0x10) | (((uint)e[j + 3]) << 0x18);
        }

        /// <summary>
        /// Writes s/4 words as s bytes, lowest byte first: 0x67452301 becomes 01 23 45 67.
        /// </summary>
        private void Encode(uint[] e, byte[] o, int s)
        {
            for (int i = 0, j = 0; j < s; i++, j += 4)
            {
                o[j] = (byte)(e[i] & 0xff);
                o[j + 1] = (byte)((e[i] >> 8) & 0xff);
                o[j + 2] = (byte)((e[i] >> 0x10) & 0xff);
                o[j + 3] = (byte)((e[i] >> 0x18) & 0xff);
            }
        }

        private static uint FF(uint e, uint o, uint s, uint x, uint y, int @as, uint by)
        {
            var reslut = (uint)(e + ((o & s) | (~o & x)) + y + by);
            return ((reslut << @as) | (reslut >> (32 - @as))) + o;
        }

        /// <summary>
        /// Second-round step; here x chooses between bits of o and s.
        /// </summary>
        private static uint GG(uint e, uint o, uint s, uint x, uint y, int @as, uint by)
        {
            var reslut = (uint)(e + ((o & x) | (s & ~x)) + y + by);
            return ((reslut << @as) | (reslut >> (32 - @as))) + o;
        }

        /// <summary>
        /// Third-round step, using the XOR of the other three words.
        /// </summary>
        private static uint HH(uint e, uint o, uint s, uint x, uint y, int @as, uint by)
        {
            var reslut = (uint)(e + (o ^ s ^ x) + y + by);
            return ((reslut << @as) | (reslut >> (32 - @as))) + o;
        }

        /// <summary>
        /// Fourth-round step, using s ^ (o | ~x).
        /// </summary>
        private static uint II(uint e, uint o, uint s, uint x, uint y, int @as, uint by)
        {
            var reslut = (uint)(e + ((s ^ (o | ~x)) + y + by));
            return ((reslut << @as) | (reslut >> (32 - @as))) + o;
        }

        private static uint RotateLeft(uint e, int o) { return ((e << o) | (e >> (32 - o))); }

        /// <summary>
        /// Joins the eight properties with '-' in a fixed order, hashes the text and restores the
        /// '==' that Base64Encode dropped so the string decodes back to the 16 digest bytes. The
        /// table type enters as its integer value and null strings as empty text; changing the
        /// order or separator changes every result.
        /// </summary>
        public static byte[] CountDiskChkMD5(ulong sectorSize, ulong diskSize, Models.PartitionTableType dptType, string diskName, string vendor, string serialNumber, string model, string uuid)
        {
            var md5Hash = MD5Helper.ComputeHash(
                $"{sectorSize}-{diskSize}-{(int)dptType}-{diskName}-{vendor}-{serialNumber}-{model}-{uuid}");
            var retVal = Convert.FromBase64String(md5Hash + "==");
            return retVal;
        }

        /// <summary>
        /// BitConverter.ToString gives pairs like "A1-0F"; removing the dashes leaves 32 uppercase
        /// hex digits.
        /// </summary>
        public static string CountDiskChkMD5String(ulong sectorSize, ulong diskSize, Models.PartitionTableType dptType, string diskName, string vendor, string serialNumber, string model, string uuid)
        {
            var md5Binary = CountDiskChkMD5(sectorSize, diskSize, dptType, diskName, vendor, serialNumber, model, uuid);
            var md5String = BitConverter.ToString(md5Binary);
            md5String = md5String.Replace("-", "");
            return md5String;
        }
    }
}
