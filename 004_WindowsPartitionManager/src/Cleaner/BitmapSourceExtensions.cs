using System.IO;
using System.Windows.Media.Imaging;

namespace WindowsPartitionManager.Cleaner
{
    public static class BitmapSourceExtensions
    {
        /// <summary>
        /// A frozen BitmapImage holding the same pixels, PNG-encoded in memory.
        /// </summary>
        public static BitmapImage ToBitmapImage(this BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            var image = new BitmapImage();
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                stream.Position = 0;
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }
    }
}
