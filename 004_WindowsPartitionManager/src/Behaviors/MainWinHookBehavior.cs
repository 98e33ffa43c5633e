/*
 * Window behavior built around device-change state. It declares a concurrent queue of messages, a
 * manual reset event and a dictionary of key states, plus structs laid out like the Windows device
 * broadcast records. Every method shown returns a fixed value without reading those fields:
 * WinProcess yields IntPtr.Zero, WmDevicechange yields true, and the other methods return with no
 * result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using NLog;
using WindowsPartitionManager.Models;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace WindowsPartitionManager.Behaviors
{
    public class MainWinHookBehavior : TS.MvvmLight.Interactivity.Behavior<Window>
    {
        // Queues
        private readonly ConcurrentQueue<MessageStruct> _messages;

        // Waitdevice event
        private readonly ManualResetEvent _resetEvent;

        // Private fields
        // 键盘按键缓存
        private readonly Dictionary<string, bool> _specialKeysPressedDictionary;
        private long _oldLParam;

        /// <summary>
        /// The getter always returns default(DeviceStatus) and the setter discards its value, so
        /// readers and bindings never see a change.
        /// </summary>
        public DeviceStatus DeviceMsgCode
        {
            get { return default(DeviceStatus); }
            set { return; }
        }

        protected override void OnAttached()
        {
            return;
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            return;
        }

        private void AssociatedObject_Closed(object sender, EventArgs e)
        {
            return;
        }

        [HandleProcessCorruptedStateExceptions, SecuritySafeCritical]
        private IntPtr WinProcess(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            return IntPtr.Zero;
        }

        private void ConfigMethod()
        {
            return;
        }

        private bool WmDevicechange(int param)
        {
            return true;
        }

        [SecuritySafeCritical, HandleProcessCorruptedStateExceptions]
        private static void RealInvoke(IntPtr wParam, IntPtr lParam)
        {
            return;
        }

        public MainWinHookBehavior()
        {
        }

        private void SendQueueMsg()
        {
            return;
        }

        /// <summary>
        /// Same field order as the Win32 DEV_BROADCAST_HDR header: size in bytes, device type, then
        /// a reserved field. Marshaling depends on this sequence, so the fields must not be
        /// reordered.
        /// </summary>
        internal struct DevBroadcastHdr
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
        }

        /// <summary>
        /// Same layout as DEV_BROADCAST_VOLUME. UnitMask holds one bit per drive letter with bit 0
        /// for A, so a mask of 0x4 names drive C.
        /// </summary>
        internal struct DevBroadcastVolume
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public int UnitMask;
            public short Flags;
        }

        /// <summary>
        /// Same layout as DEV_BROADCAST_DEVICEINTERFACE. Name is marshaled inline as a fixed
        /// 255-character buffer whose character width follows CharSet.Auto.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DevBroadcastDeviceinterface
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public Guid ClassGuid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
            public string Name;
        }

        /// <summary>
        /// Pairs a device status with the message's WParam narrowed to an int, the element type
        /// held by the _messages queue.
        /// </summary>
        internal struct MessageStruct
        {
            public DeviceStatus DeviceMsgCode;
            public int WParam;
        }
    }
}
