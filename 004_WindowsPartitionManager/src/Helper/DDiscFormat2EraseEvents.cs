/*
 * Declares the IMAPI2 erase COM dispatch event interface, and its Guid has to match that interface
 * for erase callbacks to bind.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
	[Guid("2735413A-7F64-5B0F-8F00-5D77AFBE261E")]
	[SuppressUnmanagedCodeSecurity]
	public interface DDiscFormat2EraseEvents
	{
		/// <summary>
		/// Elapsed and estimated total time arrive as ints, so with 30 elapsed of 120 estimated, 90
		/// remain.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(512)]
		void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In] int elapsedTime, [In] int estimatedTotalSeconds);
	}
}
