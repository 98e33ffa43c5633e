/*
 * A WPF panel that overlays all its children at its top-left corner and sizes itself to the
 * largest child in each dimension.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Controls
{
	public class SimplePanel : Panel
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override Size MeasureOverride(Size constraint)
		{
			Size result = default(Size);
			foreach (UIElement child in base.InternalChildren)
			{
				child.Measure(new Size(constraint.Width, (double.PositiveInfinity == constraint.Height) ? double.PositiveInfinity : constraint.Height));
				// Width and height are maximized separately, so children of 100x20 and 60x50 give
				// 100x50; with no children the result stays 0x0.
				result = new Size((result.Width > child.DesiredSize.Width) ? result.Width : child.DesiredSize.Width, (result.Height > child.DesiredSize.Height) ? result.Height : child.DesiredSize.Height);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override Size ArrangeOverride(Size arrangeSize)
		{
			IEnumerator enumerator = base.InternalChildren.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					UIElement theElement = (UIElement)enumerator.Current;
					// Each child is placed at the origin at its own desired size, not the panel's,
					// so children overlap and none is stretched.
					theElement.Arrange(new Rect(0.0, 0.0, theElement.DesiredSize.Width, theElement.DesiredSize.Height));
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			return arrangeSize;
		}
	}
}
