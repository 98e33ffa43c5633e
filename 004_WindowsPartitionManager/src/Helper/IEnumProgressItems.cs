using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The file-system image's enumerator of progress items (imapi2fs); IProgressItems hands it out.
    /// </summary>
    [ComImport]
    [Guid("2C941FD6-975B-59BE-A960-9A2A262853A5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [SuppressUnmanagedCodeSecurity]
    public interface IEnumProgressItems
    {
    }
}
