// Stand-in for the native side of the mixed-mode converter module (operator new/delete, the native
// converter object, the id counter and the CRT exception_ptr helpers). Compiled into 002.
using System.Runtime.InteropServices;

/// <summary>
/// The native converter object, used only through pointers. The stand-in keeps its stop flag at
/// the start of the block.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 60)]
internal struct ConverterImpl
{
    public int stopRequested;
}

internal static unsafe class Module1
{
    /// <summary>
    /// The id the next converter gets.
    /// </summary>
    internal static int nextConverterId;

    internal static void* @new(uint size)
    {
        return NativeMemory.Alloc(size);
    }

    internal static void delete(void* p, uint size)
    {
        NativeMemory.Free(p);
    }

    internal static ConverterImpl* ConstructConverter(ConverterImpl* mem)
    {
        NativeMemory.Clear(mem, (nuint)sizeof(ConverterImpl));
        return mem;
    }

    /// <summary>
    /// Asks the converter to stop; the request is always taken.
    /// </summary>
    internal static bool RequestStop(ConverterImpl* converter)
    {
        converter->stopRequested = 1;
        return true;
    }

    internal static void __ExceptionPtrCopy(void* dst, void* src)
    {
        *(long*)dst = *(long*)src;
    }

    internal static void __ExceptionPtrDestroy(void* p)
    {
        *(long*)p = 0;
    }
}

namespace std
{
    /// <summary>
    /// MSVC x86 std::wstring: buffer or pointer, size at 16, capacity at 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct wstring
    {
    }

    /// <summary>
    /// MSVC x86 std::string: buffer or pointer, size at 16, capacity at 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct @string
    {
    }
}
