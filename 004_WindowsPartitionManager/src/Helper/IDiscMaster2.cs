/*
 * Declares the IMAPI2 disc master COM interface, which exposes its string entries by count, index
 * or enumeration, and reports whether the environment is supported.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper {
	[Guid("27354130-7F64-5B0F-8F00-5D77AFBE261E")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible)]
	[SuppressUnmanagedCodeSecurity]
	[ComImport]
	public interface IDiscMaster2 {
		/// <summary>
		/// DispId -4 marks the standard enumerator member, so the interface works with foreach.
		/// </summary>
		[TypeLibFunc((short)65)]
		[DispId(-4)]
		System.Collections.IEnumerator GetEnumerator();

		[DispId(0)]
		string this[int index] {
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1)]
		int Count {
			get;
		}

		[DispId(2)]
		bool IsSupportedEnvironment {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
		}
	}
}
