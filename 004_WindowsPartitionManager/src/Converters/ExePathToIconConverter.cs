/*
 * Supplies a WPF image of an executable's icon for binding. The path is stripped of quotes, a
 * 42x42 GDI+ image is drawn from it, and that image goes through an HBITMAP into a BitmapSource
 * and then a BitmapImage. The drawn image is released by the using block and the HBITMAP by
 * DeleteObject in the finally block.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using WindowsPartitionManager.Cleaner;
using WindowsPartitionManager.Core;

namespace WindowsPartitionManager.Converters
{
    public class ExePathToIconConverter:IValueConverter
    {
        /// <summary>
        /// GetHbitmap creates a GDI handle that the caller owns, so without this each conversion
        /// would leak one.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetIcon((string)value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        private BitmapImage GetIcon(string path)
        {
            // Trim removes quotes at both ends, so a quoted command-line path like "\"x.exe\"" is
            // read as x.exe.
            using (var img = exeIconExtractor.DefaultIconExtractor.DefaultFormDrawIconFromFile(path.Trim('\"'), new exeIconExtractor.IconSize(42,42)))
            {                
                // An empty rect makes CreateBitmapSourceFromHBitmap copy the whole bitmap.
                var rect = System.Windows.Int32Rect.Empty;
                var hBitmap = img.GetHbitmap();
                try
                {
                    var bmp =
                        System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                            hBitmap,
                            IntPtr.Zero,
                            rect,                       
                            System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    return bmp.ToBitmapImage();
                }
                finally
                {
                    DeleteObject(hBitmap);
                }

            }          
        }
    }
}
