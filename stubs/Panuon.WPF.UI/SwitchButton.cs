// Stand-in for the outside UI library Panuon.WPF.UI: its on/off switch, a plain toggle button here.
using System.Windows.Controls.Primitives;

namespace Panuon.WPF.UI
{
    public class SwitchButton : ToggleButton
    {
        public bool IsOn
        {
            get { return IsChecked == true; }
            set { IsChecked = value; }
        }
    }
}
