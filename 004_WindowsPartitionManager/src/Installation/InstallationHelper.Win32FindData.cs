using System.Runtime.InteropServices;

namespace WindowsPartitionManager.Installation
{
	internal sealed partial class InstallationHelper
	{
		/// <summary>
		/// Sequential Unicode layout that must match the native find-data record field for field.
		/// Reordering or resizing any field would break marshaling.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct Win32FindData
		{
			public System.IO.FileAttributes Attributes;
			public System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
			public uint FileSizeHigh;
			public uint FileSizeLow;
			public uint Reserved0;
			public uint Reserved1;
			/// <summary>
			/// A fixed buffer of 260 characters for the file name, and 14 for the short alternate
			/// name.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string FileName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
			public string AlternateFileName;
		}
	}
}
