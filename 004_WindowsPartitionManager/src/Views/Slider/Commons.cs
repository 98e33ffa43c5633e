using System.Windows;
using System.Windows.Media;

namespace WindowsPartitionManager.Views.Slider
{
    public static class Commons
    {
        /// <summary>
        /// Looks up the application's theme resources.
        /// </summary>
        public static class Method
        {
            public static Brush GetResource(string key)
            {
                return GetResource<Brush>(key);
            }

            public static T GetResource<T>(string key)
            {
                return (T)Application.Current.FindResource(key);
            }
        }
    }
}
