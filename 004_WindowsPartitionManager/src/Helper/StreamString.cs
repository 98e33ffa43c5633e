using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Text messages over one pipe: each message is its UTF-8 byte count (4 bytes, little-endian)
    /// followed by those bytes.
    /// </summary>
    public class StreamString
    {
        private readonly PipeStream _stream;

        public StreamString(PipeStream stream)
        {
            _stream = stream;
        }

        public void SendData(string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data ?? string.Empty);
            _stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
        }

        /// <summary>
        /// Blocks until a whole message has arrived; a pipe closed before that throws EndOfStreamException.
        /// </summary>
        public string ReadData()
        {
            int length = BitConverter.ToInt32(ReadBytes(4), 0);
            return Encoding.UTF8.GetString(ReadBytes(length));
        }

        private byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new EndOfStreamException("The pipe closed before the reply was complete.");
                }
                read += n;
            }
            return buffer;
        }
    }
}
