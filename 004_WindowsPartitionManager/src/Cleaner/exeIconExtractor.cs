using System.Drawing;

namespace WindowsPartitionManager.Cleaner
{
    /// <summary>
    /// Draws the icon a program file shows in Explorer.
    /// </summary>
    public class exeIconExtractor
    {
        public static exeIconExtractor DefaultIconExtractor { get; } = new exeIconExtractor();

        /// <summary>
        /// The file's associated icon drawn at the given size.
        /// </summary>
        public Bitmap DefaultFormDrawIconFromFile(string path, IconSize size)
        {
            using (var icon = Icon.ExtractAssociatedIcon(path))
            using (var bitmap = icon.ToBitmap())
            {
                return new Bitmap(bitmap, size.Width, size.Height);
            }
        }

        public struct IconSize
        {
            public IconSize(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }

            public int Height { get; }
        }
    }
}
