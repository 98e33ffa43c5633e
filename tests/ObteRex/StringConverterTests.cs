using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace Tests.ObteRex
{
    /// <summary>
    /// Buffers laid out like the 24-byte MSVC strings: text or pointer at 0, size at 16, capacity at 20.
    /// </summary>
    public unsafe class StringConverterTests
    {
        private static byte[] Layout(uint size, uint capacity, byte[] inline = null, IntPtr heap = default)
        {
            byte[] buffer = new byte[24];
            if (heap != IntPtr.Zero)
            {
                BitConverter.GetBytes(heap.ToInt64()).CopyTo(buffer, 0);
            }
            else
            {
                inline?.CopyTo(buffer, 0);
            }
            BitConverter.GetBytes(size).CopyTo(buffer, 16);
            BitConverter.GetBytes(capacity).CopyTo(buffer, 20);
            return buffer;
        }

        private static string Narrow(byte[] buffer, uint codePage)
        {
            fixed (byte* p = buffer)
            {
                return StringConverter.ToCSharpString((std.@string*)p, codePage);
            }
        }

        private static string Wide(byte[] buffer)
        {
            fixed (byte* p = buffer)
            {
                return StringConverter.ToCSharpString((std.wstring*)p);
            }
        }

        [Fact]
        public void NarrowStringsAreReadInlineOrFromTheHeapInEachKnownCodePage()
        {
            byte[] utf8 = Encoding.UTF8.GetBytes("héllo");
            Assert.Equal("héllo", Narrow(Layout((uint)utf8.Length, 15, utf8), 65001));
            Assert.Equal("il", Narrow(Layout(8, 15, Encoding.ASCII.GetBytes("+AGkAbA-")), 65000));
            Assert.Equal("", Narrow(Layout(0, 15), 1252));

            string text = "a string longer than sixteen bytes";
            IntPtr heap = Marshal.StringToHGlobalAnsi(text);
            try
            {
                Assert.Equal(text, Narrow(Layout((uint)text.Length, 47, heap: heap), 0));
            }
            finally
            {
                Marshal.FreeHGlobal(heap);
            }
        }

        [Fact]
        public void CodePageZeroReadsTheSystemAnsiText()
        {
            // The system's own ANSI conversion writes the bytes; code page 0 must read them back unchanged.
            IntPtr heap = Marshal.StringToHGlobalAnsi("héllo wörld, not plain ASCII");
            try
            {
                int size = 0;
                while (Marshal.ReadByte(heap, size) != 0)
                    size++;
                Assert.Equal("héllo wörld, not plain ASCII", Narrow(Layout((uint)size, 47, heap: heap), 0));
            }
            finally
            {
                Marshal.FreeHGlobal(heap);
            }
        }

        [Fact]
        public void AnUnknownCodePageThrows()
        {
            Assert.Throws<Exception>(() => Narrow(Layout(3, 15, Encoding.ASCII.GetBytes("abc")), 1252));
        }

        [Fact]
        public void WideStringsAreReadInlineOrFromTheHeap()
        {
            Assert.Equal("abc", Wide(Layout(3, 7, Encoding.Unicode.GetBytes("abc\0"))));

            IntPtr heap = Marshal.StringToHGlobalUni("a wide heap string");
            try
            {
                Assert.Equal("a wide heap string", Wide(Layout(18, 31, heap: heap)));
            }
            finally
            {
                Marshal.FreeHGlobal(heap);
            }
        }
    }
}
