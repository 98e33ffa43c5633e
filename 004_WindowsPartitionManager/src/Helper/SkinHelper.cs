using System.Windows;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The skin the program's windows are drawn in: the theme the user chose.
    /// </summary>
    public class SkinHelper
    {
        public const string SKIN_DARK_COLOR = nameof(AppTheme.Dark);

        public static SkinHelper Instance { get; } = new SkinHelper();

        public string CurrentSkin => App.Settings.Theme.ToString();

        /// <summary>
        /// The program's resource under the key; null when there is none of that type.
        /// </summary>
        public T GetResource<T>(string key) where T : class
        {
            return Application.Current.TryFindResource(key) as T;
        }
    }
}
