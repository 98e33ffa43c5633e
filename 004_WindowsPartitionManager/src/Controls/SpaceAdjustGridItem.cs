/*
 * A radio button that carries a set of numeric layout values and an extend flag for its owner to
 * read and write. They are plain CLR properties rather than dependency properties, so they cannot
 * be data-bound or styled, and setting them neither validates the value nor triggers a new layout
 * pass. Checking an instance raises a static event with that item as sender.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Controls
{
	public class SpaceAdjustGridItem : RadioButton
	{
		private double _itemWidth = 0.0;

		private double _itemMinSize = 0.0;

		private double _itemTotalSize = 0.0;

		private double _itemMinWidth = 0.0;

		private double _itemMaxWidth = 0.0;

		private long _itemStartOffset = 0L;

		/// <summary>
		/// Defaults to true, while every numeric value starts at zero until a caller sets it.
		/// </summary>
		private bool _isCanExtend = true;

		/// <summary>
		/// Raised when any item becomes the checked one, in whichever grid it sits.
		/// </summary>
		public static event RoutedEventHandler SelectionChanged;

		protected override void OnChecked(RoutedEventArgs e)
		{
			// The base call runs first, so the item is already checked and its own Checked event
			// has fired before static subscribers are told. Only a change to checked reaches here,
			// and unchecking raises nothing.
			base.OnChecked(e);
			SelectionChanged?.Invoke(this, e);
		}

		public double ItemWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _itemWidth;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_itemWidth = value;
			}
		}

		public double ItemMinWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _itemMinWidth;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_itemMinWidth = value;
			}
		}

		public double ItemMaxWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _itemMaxWidth;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_itemMaxWidth = value;
			}
		}

		public double ItemMinSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _itemMinSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_itemMinSize = value;
			}
		}

		public double ItemTotalSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _itemTotalSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_itemTotalSize = value;
			}
		}

		/// <summary>
		/// A whole-number long, unlike the double-valued width and size properties.
		/// </summary>
		public long ItemStartOffset
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _itemStartOffset;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_itemStartOffset = value;
			}
		}

		public bool IsCanExtend
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _isCanExtend;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isCanExtend = value;
			}
		}
	}
}
