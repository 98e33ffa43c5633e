// Stand-in for the outside MVVM library TS.MvvmLight: the routed event of a clicked keyword.
using System.Windows;

namespace TS.MvvmLight.Common.Controls
{
    public delegate void KeywordRoutedEventHandler(object sender, KeywordRoutedEventArgs e);

    public class KeywordRoutedEventArgs : RoutedEventArgs
    {
        public KeywordRoutedEventArgs(RoutedEvent routedEvent, object source, string routedText)
            : base(routedEvent, source)
        {
            RoutedText = routedText;
        }

        public string RoutedText { get; }
    }
}
