/*
 * Declares a COM interface, matched by its GUID and called in IUnknown vtable order, that gets or
 * sets the burn verification level.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper {
	[Guid("D2FFD834-958B-426D-8470-2A13879C6A91")]
	[ComImport]
	[SuppressUnmanagedCodeSecurity]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IBurnVerification {
		[DispId(1024)]
		IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { get; set; }
	}
}
