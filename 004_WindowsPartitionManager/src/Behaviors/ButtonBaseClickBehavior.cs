/*
 * Lets a button run an ICommand through attached properties. Setting EnableClick to true hooks a
 * shared static Click handler on a ButtonBase. On each click the handler reads ClickCommand and
 * CommandParameter from that same button and runs the command if CanExecute allows the parameter.
 * The command and parameter are only read at click time, so they can be bound or changed at any
 * point before the click.
 */
using System.Windows;
using System.Windows.Input;

namespace WindowsPartitionManager.Behaviors
{
    public static class ButtonBaseClickBehavior
    {
        public static readonly DependencyProperty EnableClickProperty = DependencyProperty.RegisterAttached(
            "EnableClick", typeof (bool), typeof (ButtonBaseClickBehavior), new PropertyMetadata(false,
                OnEnableClickChanged));

        /// <summary>
        /// Must be set on the button itself, since the click handler reads it from the sender.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.RegisterAttached(
            "ClickCommand", typeof (ICommand), typeof (ButtonBaseClickBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Passed both to CanExecute and to Execute, and null unless set.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached(
            "CommandParameter", typeof (object), typeof (ButtonBaseClickBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Is enable click
        /// </summary>
        /// <param name="obj">Source</param>
        /// <returns>OO</returns>
        public static bool GetEnableClick(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnableClickProperty);
        }

        /// <summary>
        /// Is enable click
        /// </summary>
        /// <param name="obj">Source</param>
        /// <param name="value">Value</param>
        public static void SetEnableClick(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableClickProperty, value);
        }

        /// <summary>
        /// Get click command
        /// </summary>
        /// <param name="obj">Source</param>
        /// <returns>OO</returns>
        public static ICommand GetClickCommand(DependencyObject obj)
        {
            // Returns null when the stored value is not an ICommand.
            return obj.GetValue(ClickCommandProperty) as ICommand;
        }

        /// <summary>
        /// Set click command
        /// </summary>
        /// <param name="obj">Source</param>
        /// <param name="value">Value</param>
        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        /// <summary>
        /// Get command parameter
        /// </summary>
        /// <param name="obj">Source</param>
        /// <returns>OO</returns>
        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        /// <summary>
        /// Set command parameter
        /// </summary>
        /// <param name="obj">Source</param>
        /// <param name="value">Value</param>
        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// The callback fires only on a real change, so going from true to false removes the one
        /// handler that going from false to true added.
        /// </summary>
        private static void OnEnableClickChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not ButtonBase get no handler, so setting EnableClick on them does
            // nothing.
            var button = sender as System.Windows.Controls.Primitives.ButtonBase;
            if (button != null)
            {
                if ((bool) e.NewValue)
                {
                    button.Click += OnButtonClick;
                }
                else
                {
                    button.Click -= OnButtonClick;
                }
            }
        }

        /// <summary>
        /// With no command set, or when CanExecute returns false, the click does nothing. The
        /// parameter is read twice, once for each call.
        /// </summary>
        private static void OnButtonClick(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                var command = element.GetValue(ClickCommandProperty) as ICommand;
                if (command != null && command.CanExecute(element.GetValue(CommandParameterProperty)))
                {
                    command.Execute(element.GetValue(CommandParameterProperty));
                }
            }
        } 
    }
}
