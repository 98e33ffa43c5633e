// Stand-in for the outside UI library Panuon.WPF.UI: its message window with OK and Cancel buttons.
using System.Windows;
using System.Windows.Controls;

namespace Panuon.WPF.UI
{
    public class MessageBoxX : Window
    {
        private readonly TextBlock _message = new TextBlock { Margin = new Thickness(16), TextWrapping = TextWrapping.Wrap };
        private readonly Button _ok = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(8) };
        private readonly Button _cancel = new Button { Content = "Cancel", IsCancel = true, Margin = new Thickness(8) };

        public MessageBoxX()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _ok.Click += (sender, e) => DialogResult = true;
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            buttons.Children.Add(_ok);
            buttons.Children.Add(_cancel);
            var panel = new StackPanel();
            panel.Children.Add(_message);
            panel.Children.Add(buttons);
            Content = panel;
        }

        public string Caption { get { return Title; } set { Title = value; } }

        public string Message { get { return _message.Text; } set { _message.Text = value; } }

        public object OkButtonContent { get { return _ok.Content; } set { _ok.Content = value; } }

        public double OkButtonWidth { get { return _ok.Width; } set { _ok.Width = value; } }

        public object CancelButtonContent { get { return _cancel.Content; } set { _cancel.Content = value; } }

        public double CancelButtonWidth { get { return _cancel.Width; } set { _cancel.Width = value; } }

        /// <summary>
        /// OK when the OK button closed the window, otherwise Cancel.
        /// </summary>
        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return base.ShowDialog() == true ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
