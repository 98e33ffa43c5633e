// Stand-in for the outside library XamlAnimatedGif: shows the first frame of the GIF, without animation.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace XamlAnimatedGif
{
    public static class AnimationBehavior
    {
        public static readonly RoutedEvent LoadedEvent = EventManager.RegisterRoutedEvent(
            "Loaded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AnimationBehavior));

        public static readonly DependencyProperty SourceUriProperty = DependencyProperty.RegisterAttached(
            "SourceUri", typeof(Uri), typeof(AnimationBehavior), new PropertyMetadata(null, OnSourceChanged));

        public static readonly DependencyProperty SourceStreamProperty = DependencyProperty.RegisterAttached(
            "SourceStream", typeof(Stream), typeof(AnimationBehavior), new PropertyMetadata(null, OnSourceChanged));

        public static void AddLoadedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            (d as UIElement)?.AddHandler(LoadedEvent, handler);
        }

        public static void SetSourceUri(DependencyObject d, Uri value)
        {
            d.SetValue(SourceUriProperty, value);
        }

        public static void SetSourceStream(DependencyObject d, Stream value)
        {
            d.SetValue(SourceStreamProperty, value);
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Image image) || e.NewValue == null)
            {
                return;
            }
            image.Source = e.NewValue is Stream stream
                ? BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad).Frames[0]
                : new BitmapImage((Uri)e.NewValue);
            image.RaiseEvent(new RoutedEventArgs(LoadedEvent, image));
        }
    }
}
