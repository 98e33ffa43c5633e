using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// One optical recorder (imapi2.h). Calls go through the vtable, so the members keep the
    /// system's order; the list ends after the last member this program calls.
    /// </summary>
    [ComImport]
    [Guid("27354133-7F64-5B0F-8F00-5D77AFBE261E")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible)]
    [SuppressUnmanagedCodeSecurity]
    public interface IDiscRecorder2
    {
        [DispId(256)]
        void EjectMedia();

        [DispId(257)]
        void CloseTray();

        [DispId(258)]
        void AcquireExclusiveAccess([In][MarshalAs(UnmanagedType.VariantBool)] bool force, [In][MarshalAs(UnmanagedType.BStr)] string clientName);

        [DispId(259)]
        void ReleaseExclusiveAccess();

        [DispId(260)]
        void DisableMcn();

        [DispId(261)]
        void EnableMcn();

        /// <summary>
        /// Binds this object to the recorder with the given unique id.
        /// </summary>
        [DispId(262)]
        void InitializeDiscRecorder([In][MarshalAs(UnmanagedType.BStr)] string recorderUniqueId);
    }

    /// <summary>
    /// `new MsftDiscRecorder2Class()` creates the system's recorder object (coclass MsftDiscRecorder2).
    /// </summary>
    [ComImport]
    [Guid("27354133-7F64-5B0F-8F00-5D77AFBE261E")]
    [CoClass(typeof(MsftDiscRecorder2))]
    public interface MsftDiscRecorder2Class : IDiscRecorder2
    {
    }

    [ComImport]
    [Guid("2735412D-7F64-5B0F-8F00-5D77AFBE261E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MsftDiscRecorder2
    {
    }
}
