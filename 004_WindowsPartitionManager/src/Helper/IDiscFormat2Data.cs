/*
 * Declares the IMAPI2 data-writing COM interface as a dual, dispatchable import. Managed code uses
 * it to check a recorder and its media, read sector counts and session addresses, set write
 * options and speed, and write a data stream to the disc or cancel the write. The runtime binds
 * each call by the member's position in this declaration, so members must not be reordered, and
 * none may be added or removed in between. The DispId attributes serve only late-bound dispatch.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper {
	[Guid("27354153-9F64-5B0F-8F00-5D77AFBE261E")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible)]
	[SuppressUnmanagedCodeSecurity]
	[ComImport]
	public interface IDiscFormat2Data {
		/// <summary>
		/// VariantBool marshaling maps the COM VARIANT_BOOL result (true is -1) onto a managed
		/// bool; without it the return would be read as a four-byte Win32 BOOL.
		/// </summary>
		[DispId(2048)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsRecorderSupported(IDiscRecorder2 Recorder);

		[DispId(2049)]
		[return: MarshalAs(UnmanagedType.VariantBool)]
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

		/// <summary>
		/// Arrives as a SAFEARRAY of VARIANTs and is marshaled into an int array.
		/// </summary>
		[DispId(1794)]
		int[] SupportedMediaTypes {
			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
			get;
		}

		/// <summary>
		/// The getter marshals the recorder as a COM interface pointer.
		/// </summary>
		[DispId(256)]
		IDiscRecorder2 Recorder {
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			set;
		}

		[DispId(257)]
		bool BufferUnderrunFreeDisabled {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
			set;
		}

		[DispId(260)]
		bool PostgapAlreadyInImage {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
			set;
		}

		[DispId(262)]
		IMAPI_FORMAT2_DATA_MEDIA_STATE CurrentMediaStatus {
			get;
		}

		[DispId(263)]
		IMAPI_MEDIA_WRITE_PROTECT_STATE WriteProtectStatus {
			get;
		}

		[DispId(264)]
		int TotalSectorsOnMedia {
			get;
		}

		[DispId(265)]
		int FreeSectorsOnMedia {
			get;
		}

		[DispId(266)]
		int NextWritableAddress {
			get;
		}

		[DispId(267)]
		int StartAddressOfPreviousSession {
			get;
		}

		[DispId(268)]
		int LastWrittenAddressOfPreviousSession {
			get;
		}

		[DispId(269)]
		bool ForceMediaToBeClosed {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
			set;
		}

		[DispId(270)]
		bool DisableConsumerDvdCompatibilityMode {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
			set;
		}

		[DispId(271)]
		IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType {
			get;
		}

		[DispId(272)]
		string ClientName {
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			set;
		}

		[DispId(273)]
		int RequestedWriteSpeed {
			get;
		}

		[DispId(274)]
		bool RequestedRotationTypeIsPureCAV {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
		}

		[DispId(275)]
		int CurrentWriteSpeed {
			get;
		}

		[DispId(276)]
		bool CurrentRotationTypeIsPureCAV {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
		}

		[DispId(277)]
		object[] SupportedWriteSpeeds {
			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
			get;
		}

		[DispId(278)]
		Array SupportedWriteSpeedDescriptors {
			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
			get;
		}

		[DispId(279)]
		bool ForceOverwrite {
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
			set;
		}

		[DispId(280)]
		Array MultisessionInterfaces {
			[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
			get;
		}

		/// <summary>
		/// Takes the data as a COM IStream, so a managed System.IO.Stream must be wrapped in an
		/// IStream implementation before it is passed.
		/// </summary>
		[DispId(512)]
		void Write([In][MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IStream data);

		[DispId(513)]
		void CancelWrite();

		/// <summary>
		/// The speed is given in sectors per second, and the rotation flag is also passed as
		/// VARIANT_BOOL.
		/// </summary>
		[DispId(514)]
		void SetWriteSpeed(int RequestedSectorsPerSecond, [In][MarshalAs(UnmanagedType.VariantBool)] bool RotationTypeIsPureCAV);
	}
}
