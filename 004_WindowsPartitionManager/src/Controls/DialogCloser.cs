namespace WindowsPartitionManager.Controls;

using System.Windows;

/// <summary>
/// This class contains an attached dependency property, that can be used
/// to close a dialog by setting an attribute in XAML.
/// </summary>
public class DialogCloser
{
    /// <summary>
    /// The DependencyProperty that enables attachment of the DialogCloser
    /// to any dialog window.
    /// </summary>
    public static readonly DependencyProperty DialogResultProperty =
        DependencyProperty.RegisterAttached(
            "DialogResult",
            typeof(bool?),
            typeof(DialogCloser),
            new PropertyMetadata(DialogResultChanged));

    /// <summary>
    /// Applies a bound value to the window it is attached to. It has no effect on other elements.
    /// </summary>
    private static void DialogResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is Window window)
        {
            // A true or false result sets Window.DialogResult. WPF closes a window shown with
            // ShowDialog when this is set.
            if (e.NewValue is bool b)
            {
                window.DialogResult = b;
            }
            else
            {
                // A null value closes the window without setting a result.
                window.Close();
            }
        }
    }

    /// <summary>
    /// Sets the value of the DependencyProperty attached to a
    /// Window that will be closed.
    /// </summary>
    /// <param name="target">The dialog window input.</param>
    /// <param name="value">The dialog result value.</param>
    public static void SetDialogResult(Window target, bool? value)
    {
        target.SetValue(DialogResultProperty, value);
    }
}
