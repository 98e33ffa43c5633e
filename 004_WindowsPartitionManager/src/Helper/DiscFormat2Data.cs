using System.Runtime.InteropServices;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The data-writing format object as the program holds it; the calls go to IDiscFormat2Data.
    /// </summary>
    [ComImport]
    [Guid("27354153-9F64-5B0F-8F00-5D77AFBE261E")]
    public interface DiscFormat2Data : IDiscFormat2Data
    {
    }

    /// <summary>
    /// `new MsftDiscFormat2DataClass()` creates the system's data writer (coclass MsftDiscFormat2Data).
    /// </summary>
    [ComImport]
    [Guid("27354153-9F64-5B0F-8F00-5D77AFBE261E")]
    [CoClass(typeof(MsftDiscFormat2Data))]
    public interface MsftDiscFormat2DataClass : DiscFormat2Data
    {
    }

    [ComImport]
    [Guid("2735412A-7F64-5B0F-8F00-5D77AFBE261E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MsftDiscFormat2Data
    {
    }
}
