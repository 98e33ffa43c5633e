// Stand-in for the outside UI library Panuon.WPF.UI: its window base, a plain WPF window here.
using System.Windows;

namespace Panuon.WPF.UI
{
    public class CustomWindow : Window
    {
    }
}
