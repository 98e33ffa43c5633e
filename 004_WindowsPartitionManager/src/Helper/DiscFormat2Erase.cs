using System.Runtime.InteropServices;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The erase format object as the program holds it; the calls go to IDiscFormat2Erase.
    /// </summary>
    [ComImport]
    [Guid("27354156-8F64-5B0F-8F00-5D77AFBE261E")]
    public interface DiscFormat2Erase : IDiscFormat2Erase
    {
    }

    /// <summary>
    /// `new MsftDiscFormat2EraseClass()` creates the system's erase object (coclass MsftDiscFormat2Erase).
    /// </summary>
    [ComImport]
    [Guid("27354156-8F64-5B0F-8F00-5D77AFBE261E")]
    [CoClass(typeof(MsftDiscFormat2Erase))]
    public interface MsftDiscFormat2EraseClass : DiscFormat2Erase
    {
    }

    [ComImport]
    [Guid("2735412B-7F64-5B0F-8F00-5D77AFBE261E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MsftDiscFormat2Erase
    {
    }
}
