/*
 * A Behavior for a FrameworkElement that keeps three flags for keyboard activity, cursor movement
 * and key handling, and exposes the user32 SetCursorPos call to move the system cursor.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
	public class KeyboardNavigationBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// Instance fields, so each behavior object keeps its own flags, separate from any other
		/// element's.
		/// </summary>
		private bool _isKeyboardActive;

		private bool _isCursorMoved;

		private bool _isKeyHandled;

		/// <summary>
		/// Moves the system cursor to screen pixel coordinates X and Y and returns false if the
		/// call fails.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetCursorPos")]
		public static extern bool SetCursorPos(int X, int Y);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnAttached()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDetaching()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnKeyDown(object e, KeyEventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnKeyUp(object e, KeyEventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnMouseMove(object e, MouseEventArgs o)
		{
		}
	}
}
