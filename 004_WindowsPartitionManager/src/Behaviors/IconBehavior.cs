/*
 * Defines three attached ImageSource properties, one each for the normal, hover and disabled icon,
 * that any DependencyObject can carry. Each defaults to null and has no change callback, so
 * setting one only stores the image for other code or bindings to read.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace WindowsPartitionManager.Behaviors
{
	/// <summary>
	/// Every member is static; the class is never needed as an instance to use these properties.
	/// </summary>
	public class IconBehavior
	{
		/// <summary>
		/// With no callback in the metadata, this class never reacts to a change of the icon.
		/// </summary>
		public static readonly DependencyProperty IconProperty = DependencyProperty.RegisterAttached("Icon", typeof(ImageSource), typeof(IconBehavior), new PropertyMetadata(null));

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ImageSource GetIcon(DependencyObject dp)
		{
			return (ImageSource)dp.GetValue(IconProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetIcon(DependencyObject dp, ImageSource value)
		{
			dp.SetValue(IconProperty, value);
		}

		public static readonly DependencyProperty HoverIconProperty = DependencyProperty.RegisterAttached("HoverIcon", typeof(ImageSource), typeof(IconBehavior), new PropertyMetadata(null));

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ImageSource GetHoverIcon(DependencyObject dp)
		{
			return (ImageSource)dp.GetValue(HoverIconProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetHoverIcon(DependencyObject dp, ImageSource value)
		{
			dp.SetValue(HoverIconProperty, value);
		}

		public static readonly DependencyProperty DisableIconProperty = DependencyProperty.RegisterAttached("DisableIcon", typeof(ImageSource), typeof(IconBehavior), new PropertyMetadata(null));

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ImageSource GetDisableIcon(DependencyObject dp)
		{
			return (ImageSource)dp.GetValue(DisableIconProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetDisableIcon(DependencyObject dp, ImageSource value)
		{
			dp.SetValue(DisableIconProperty, value);
		}
	}
}
