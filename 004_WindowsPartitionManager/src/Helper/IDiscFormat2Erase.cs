/*
 * Declares the IMAPI2 erase COM interface. Managed code uses it to check whether a recorder and
 * its media are supported, choose the erase mode, name the client and erase the media. Calls bind
 * by declaration order, so members keep their positions.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper {
	[Guid("27354156-8F64-5B0F-8F00-5D77AFBE261E")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible)]
	[SuppressUnmanagedCodeSecurity]
	[ComImport]
	public interface IDiscFormat2Erase {
		[DispId(2048)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsRecorderSupported(IDiscRecorder2 Recorder);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		[DispId(2049)]
		bool IsCurrentMediaSupported(IDiscRecorder2 Recorder);

		[DispId(1792)]
		bool MediaPhysicallyBlank {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
		}

		[DispId(1793)]
		bool MediaHeuristicallyBlank {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
		}

		[DispId(1794)]
		int[] SupportedMediaTypes {
			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
			get;
		}

		[DispId(256)]
		IDiscRecorder2 Recorder {
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			set;
		}

		/// <summary>
		/// When true, a full erase is chosen instead of a quick one; reads cross COM as
		/// VARIANT_BOOL.
		/// </summary>
		[DispId(257)]
		bool FullErase {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
			set;
		}

		[DispId(258)]
		IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType {
			get;
		}

		[DispId(259)]
		string ClientName {
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			set;
		}

		[DispId(513)]
		void EraseMedia();
	}
}
