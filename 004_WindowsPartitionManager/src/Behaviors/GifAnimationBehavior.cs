/*
 * Lets XAML set a GIF path and an animation flag on an Image as attached properties, and forwards
 * them to the XamlAnimatedGif AnimationBehavior. Changing GifSource clears the source stream, then
 * sets a relative source URI when the new value is non-empty. Setting EnableAnimation to true adds
 * a loaded handler on the image through AnimationBehavior. Both callbacks ignore any element that
 * is not an Image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using XamlAnimatedGif;

namespace WindowsPartitionManager.Behaviors
{
    public static class GifAnimationBehavior
    {
        /// <summary>
        /// GIF图片的资源地址
        /// </summary>
        public static readonly DependencyProperty GifSourceProperty =
        DependencyProperty.RegisterAttached(
            "GifSource",
            typeof(string),
            typeof(GifAnimationBehavior),
            new PropertyMetadata(null, OnGifSourceChanged));

        public static string GetGifSource(DependencyObject obj)
        {
            // The default is null, so an unset property returns null here.
            return obj.GetValue(GifSourceProperty)?.ToString();
        }

        public static void SetGifSource(DependencyObject obj, string value)
        {
            obj.SetValue(GifSourceProperty, value);
        }

        /// <summary>
        /// 是否启动动画效果
        /// </summary>
        public static readonly DependencyProperty EnableAnimationProperty =
            DependencyProperty.RegisterAttached(
                "EnableAnimation",
                typeof(bool),
                typeof(GifAnimationBehavior),
                new PropertyMetadata(false, OnEnableAnimationChanged));

        public static bool GetEnableAnimation(DependencyObject obj)
        {
            // The as-cast gives null for a missing or non-bool value, and comparing with true
            // turns that into false.
            return (obj.GetValue(EnableAnimationProperty) as bool?) == true;
        }

        public static void SetEnableAnimation(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableAnimationProperty, value);
        }

        private static void OnEnableAnimationChanged(DependencyObject e, DependencyPropertyChangedEventArgs x)
        {
            if ((e is Image) == false)
                return;

            var controlImage = e as Image;
            // Only a new value whose text is "True" (any case) adds the handler; setting false
            // removes nothing.
            if (string.Equals("True", x.NewValue?.ToString(), StringComparison.OrdinalIgnoreCase))
                AnimationBehavior.AddLoadedHandler(controlImage,
                    new RoutedEventHandler(OnAnimatedImageLoaded));
        }

        private static void OnGifSourceChanged(DependencyObject e, DependencyPropertyChangedEventArgs x)
        {
            if (e is Image == false)
                return;

            var controlImage = e as Image;
            // Runs on every change, including to null or empty, where this reset is the only step
            // taken.
            AnimationBehavior.SetSourceStream(controlImage, null);
            if (string.IsNullOrEmpty(x.NewValue?.ToString()) == false)
                AnimationBehavior
                    .SetSourceUri(controlImage,
                        new Uri(x.NewValue.ToString(),
                            UriKind.Relative));
        }

        private static void OnAnimatedImageLoaded(object obj, RoutedEventArgs e)
        {
        }
    }
}
