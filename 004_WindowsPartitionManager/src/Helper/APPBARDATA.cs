/*
 * Mirrors the Win32 APPBARDATA field order for SHAppBarMessage, and cbSize must hold the struct's
 * marshaled size.
 */
using System;

namespace WindowsPartitionManager.Helper
{
	public struct APPBARDATA
	{
		public int cbSize;

		public IntPtr hWnd;

		public uint uCallbackMessage;

		public uint uEdge;

		public RECT rc;

		public IntPtr lParam;
	}
}
