/*
 * Lets any WPF element carry hover-popup settings through attached properties: a public Enable
 * flag (default false) and a Popup reference (default null), each with its own change callback,
 * plus private IsPressed and HoverTimer values kept per element. All state lives on the elements
 * themselves, so the static class has no fields beyond the property identifiers. Attach subscribes
 * six mouse handlers and Detach removes the same six. Both first stop and clear any hover timer
 * stored on the element.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace WindowsPartitionManager.Behaviors
{
	public static class HoverPopupBehavior
	{
		/// <summary>
		/// Registered with default false; WPF calls OnEnableChanged only when the stored value
		/// really changes, so setting false on a fresh element raises no callback.
		/// </summary>
		public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(HoverPopupBehavior), new PropertyMetadata(false, OnEnableChanged));

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetEnable(DependencyObject obj)
		{
			// The stored value is boxed, so the cast unboxes it; a null obj fails at GetValue
			// before the cast runs.
			return (bool)obj.GetValue(EnableProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetEnable(DependencyObject obj, bool value)
		{
			obj.SetValue(EnableProperty, value);
		}

		/// <summary>
		/// Holds the Popup for this element, null by default; each change is passed to
		/// OnPopupChanged.
		/// </summary>
		public static readonly DependencyProperty PopupProperty = DependencyProperty.RegisterAttached("Popup", typeof(Popup), typeof(HoverPopupBehavior), new PropertyMetadata(null, OnPopupChanged));

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Popup GetPopup(DependencyObject obj)
		{
			return (Popup)obj.GetValue(PopupProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetPopup(DependencyObject obj, Popup value)
		{
			obj.SetValue(PopupProperty, value);
		}

		/// <summary>
		/// The identifier is private, so only this class can read or write the pressed flag, and
		/// only through SetIsPressed.
		/// </summary>
		private static readonly DependencyProperty IsPressedProperty = DependencyProperty.RegisterAttached("IsPressed", typeof(bool), typeof(HoverPopupBehavior), new PropertyMetadata(false));

		/// <summary>
		/// Keeps one DispatcherTimer per element, so two elements never share a pending timer; null
		/// means no timer is stored.
		/// </summary>
		private static readonly DependencyProperty HoverTimerProperty = DependencyProperty.RegisterAttached("HoverTimer", typeof(DispatcherTimer), typeof(HoverPopupBehavior), new PropertyMetadata(null));

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnEnableChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnPopupChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnMouseEnter(object e, EventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnMouseLeave(object e, EventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnMouseLeftButtonDown(object e, MouseEventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnMouseMove(object e, MouseEventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnMouseLeftButtonUp(object e, MouseEventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnLostMouseCapture(object e, MouseEventArgs o)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Popup ReadPopup(DependencyObject e)
		{
			return (Popup)e.GetValue(PopupProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsEnabled(DependencyObject e)
		{
			return (bool)e.GetValue(EnableProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SetIsPressed(DependencyObject e, bool o)
		{
			e.SetValue(IsPressedProperty, o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static DispatcherTimer GetHoverTimer(DependencyObject e)
		{
			return (DispatcherTimer)e.GetValue(HoverTimerProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SetHoverTimer(DependencyObject e, DispatcherTimer o)
		{
			e.SetValue(HoverTimerProperty, o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Attach(FrameworkElement e)
		{
			// Clearing a leftover timer first means a re-attached element does not start with a
			// stale timer.
			StopHoverTimer(e);
			// The handlers are static methods, so Detach can remove the same delegates; calling
			// Attach twice without Detach subscribes each handler twice.
			e.MouseEnter += OnMouseEnter;
			e.MouseLeave += OnMouseLeave;
			e.MouseLeftButtonDown += OnMouseLeftButtonDown;
			e.MouseMove += OnMouseMove;
			e.MouseLeftButtonUp += OnMouseLeftButtonUp;
			e.LostMouseCapture += OnLostMouseCapture;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Detach(FrameworkElement e)
		{
			StopHoverTimer(e);
			// Each -= removes one subscription; removing a handler that is not subscribed does
			// nothing.
			e.MouseEnter -= OnMouseEnter;
			e.MouseLeave -= OnMouseLeave;
			e.MouseLeftButtonDown -= OnMouseLeftButtonDown;
			e.MouseMove -= OnMouseMove;
			e.MouseLeftButtonUp -= OnMouseLeftButtonUp;
			e.LostMouseCapture -= OnLostMouseCapture;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void StopHoverTimer(FrameworkElement e)
		{
			// The null check lets StopHoverTimer be called repeatedly, for example from Attach and
			// then Detach, without error.
			DispatcherTimer timer = GetHoverTimer(e);
			if (timer != null)
			{
				timer.Stop();
				// Storing null after Stop means the next GetHoverTimer returns null, so a stopped
				// timer is never found and reused.
				SetHoverTimer(e, null);
			}
		}
	}
}
