// Stand-in for the outside MVVM library TS.MvvmLight: the view-model base.
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows;

namespace TS.MvvmLight
{
    public abstract class ViewModelBase : NotifyBase
    {
        /// <summary>
        /// The library's localised resources; none ship here, so every lookup finds nothing.
        /// </summary>
        protected static ResourceManager ResourceManager { get; } = new NoResources();

        /// <summary>
        /// Whether the code runs inside a XAML designer.
        /// </summary>
        public static bool IsInDesignModeStatic
        {
            get { return (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue; }
        }

        private sealed class NoResources : ResourceManager
        {
            public override object GetObject(string name, CultureInfo culture)
            {
                return null;
            }

            public override string GetString(string name, CultureInfo culture)
            {
                return null;
            }
        }
    }
}
