/*
 * Wraps a natively allocated converter object in a disposable managed class and lets callers find
 * the managed wrapper again by an integer id. The constructor allocates and constructs the native
 * object, then records the wrapper in a static id map. StopConvert forwards a stop request to the
 * native object, OnConvertering turns an integer into a progress event, and Dispose frees the
 * native object. Helpers that copy and destroy native exception pointers, and that turn native
 * narrow and wide string objects into .NET strings, are included as well.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace ObteRex
{
    public delegate void ConverfterProgressEventHandler(
      object sender,
      ConverfterProgressEventArgs args);
    public class ConverfterProgressEventArgs : EventArgs
    {
        private int m_progress;
        public int Progress
        {
            get
            {
                return m_progress;
            }
            set
            {
                m_progress = value;
            }
        }
    }

	public class FileConverter : IDisposable
	{
        protected static readonly Dictionary<int, FileConverter> s_objMap = new Dictionary<int, FileConverter>();
        private ConverfterProgressEventHandler m_progressEventHandler;

        protected unsafe void* m_pConverter;

        protected int m_id;

        public unsafe FileConverter()
        {
            // A 60-byte block is requested; a null result leaves the converter pointer null
            // instead of throwing.
            ConverterImpl* pmem = (ConverterImpl*)Module1.@new(60U);
            ConverterImpl* converter;
            bool isInitialized = false;
            try
            {
                if (pmem != null)
                {
                    converter = Module1.ConstructConverter(pmem);
                    // Flips false to true, marking that construction finished and the block must
                    // be kept.
                    isInitialized = !isInitialized;
                }
                else
                {
                    converter = null;
                    isInitialized = true;
                }
            }
            finally
            {
                // Frees the block only when initialization did not complete, so a throw inside ConstructConverter
                // does not leak the allocation.
                if (!isInitialized)
                    Module1.delete(pmem, 60U);
            }
            m_pConverter = converter;
            // The id is taken before the counter advances: if nextConverterId is 5, this object
            // gets id 5, is stored under 5, and the next converter gets 6. Dictionary.Add throws
            // if the key is already present.
            this.m_id = Module1.nextConverterId;
            FileConverter.s_objMap.Add(Module1.nextConverterId, this);
            ++Module1.nextConverterId;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DeleteConverter();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object)this);
        }

        /// <summary>
        /// Clearing the pointer after deletion makes a second Dispose return early and makes
        /// StopConvert return false.
        /// </summary>
        private unsafe void DeleteConverter()
        {
            ConverterImpl* converter = (ConverterImpl*)m_pConverter;
            if (converter == null)
                return;
            Module1.delete((void*)converter, 0U);
            m_pConverter = (void*)null;
        }

        public event ConverfterProgressEventHandler ConverfterProgressEvent
        {
            // Synchronized locks on the instance, so concurrent add and remove calls cannot lose a
            // handler while delegates are combined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_progressEventHandler = (ConverfterProgressEventHandler)Delegate.Combine(
                    (Delegate)this.m_progressEventHandler, (Delegate)value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_progressEventHandler = (ConverfterProgressEventHandler)Delegate.Remove(
                    (Delegate)this.m_progressEventHandler, (Delegate)value);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool StopConvert()
        {
            // Returns false once the native object is gone or was never created; otherwise the
            // native stop request decides the result.
            ConverterImpl* converter = (ConverterImpl*)m_pConverter;
            if (converter != (ConverterImpl*)null)
                return Module1.RequestStop(converter);
            else
                return false;
        }

        [SpecialName]
        protected void raise_ConverfterProgressEvent(object sender, ConverfterProgressEventArgs e)
        {
            ConverfterProgressEventHandler progressEvent = this.m_progressEventHandler;
            if (progressEvent == null)
                return;
            progressEvent(sender, e);
        }

        public void OnConvertering(int process)
        {
            ConverfterProgressEventArgs e = new ConverfterProgressEventArgs();
            e.Progress = process;
            // The handler list is read once into a local, so a remove on another thread between
            // the null check and the call cannot leave it null. With no subscribers the event args
            // are built and discarded.
            ConverfterProgressEventHandler progressEvent = this.m_progressEventHandler;
            if (progressEvent == null)
                return;
            progressEvent((object)this, e);
        }

        /// <summary>
        /// An unknown id gives null instead of throwing.
        /// </summary>
        public static FileConverter GetConverterFromeID(int id)
        {
            if (!FileConverter.s_objMap.ContainsKey(id))
                return (FileConverter)null;
            else
                return FileConverter.s_objMap[id];
        }
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct exception_ptr
    {
        [SpecialName]
        public unsafe static void Copy(exception_ptr* target, exception_ptr* source) =>
            Module1.__ExceptionPtrCopy((void*)target, (void*)source);

        [SpecialName]
        public unsafe static void Destroy(exception_ptr* target) =>
            Module1.__ExceptionPtrDestroy((void*)target);
    }

}

internal class StringConverter
{
    public unsafe static string ToCSharpString(std.wstring* src)
    {
        char* chPtr = (char*)src;
        // When the 32-bit value at byte offset 20 is at least 8, the first field is used as a
        // pointer to the characters; otherwise the characters are read in place. The resulting
        // string stops at the first null character.
        if (8U <= *(uint*)((byte*)src + 20))
            chPtr = *(char**)src;
        return new string(chPtr);
    }

    public unsafe static string ToCSharpString(std.@string* src, uint codePage)
    {
        // The byte count read at offset 16 sets the array size; for example, a size of 3 copies
        // bytes 0 through 2 and leaves out any terminator.
        uint size = *(uint*)((byte*)src + 16);
        if (size == 0)
            return "";
        uint length = size;
        byte[] destination = new byte[(int)length];
        uint index = 0;
        if (index < length)
        {
            do
            {
                sbyte* numPtr = (sbyte*)src;
                // Same choice between in-place bytes and a pointer as in the wide version, here
                // with a threshold of 16.
                if (16U <= *(uint*)((byte*)src + 20))
                    numPtr = *(sbyte**)src;
                destination[(int)index] = (byte)numPtr[index];
                ++index;
            }
            while (index < length);
        }
        string str;
        // Only 0 (the system's ANSI code page; UTF-8 where there is none), 65000 (UTF-7) and 65001 (UTF-8) are handled; any other code page throws.
        switch (codePage)
        {
            case 0:
                str = (CodePagesEncodingProvider.Instance.GetEncoding(0) ?? Encoding.Default).GetString(destination);
                break;
            case 65000:
                str = Encoding.UTF7.GetString(destination);
                break;
            case 65001:
                str = Encoding.UTF8.GetString(destination);
                break;
            default:
                throw new Exception("编码转换未实现");
        }
        return str;
    }
}
