using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Update
{
    /// <summary>
    /// The tip on how to register the program, placed at the given point, with the caller's buttons.
    /// </summary>
    public class RegisterMethodTip : Window
    {
        public List<UpdateButton> ButtonLst { get; set; } = new List<UpdateButton>();

        public RegisterMethodTip(double left, double top)
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = left;
            Top = top;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            Loaded += (s, e) =>
            {
                var panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(12) };
                ButtonLst.ForEach(b => panel.Children.Add(b));
                Content = panel;
            };
        }
    }
}
