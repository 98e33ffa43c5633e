/*
 * Declares the IMAPI2 data-writer COM dispatch event interface, and its Guid has to match that
 * interface for progress callbacks to bind.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
	/// <summary>
	/// Its TypeLibType flags mark the interface as dispatch-only, OLE Automation compatible and
	/// non-extensible.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
	[Guid("2735413C-7F64-5B0F-8F00-5D77AFBE261E")]
	[SuppressUnmanagedCodeSecurity]
	public interface DDiscFormat2DataEvents
	{
		/// <summary>
		/// DispId 512 identifies this callback, and both the sender and the progress object are
		/// marshaled as IDispatch.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(512)]
		void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In][MarshalAs(UnmanagedType.IDispatch)] object progress);
	}
}
