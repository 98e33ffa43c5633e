using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// Password Behavior which will allow us to interact with our view model.
    /// </summary>
    public static class PasswordBoxBehavior
    {
        /// <summary>
        /// The password property.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxBehavior), new PropertyMetadata(string.Empty, OnPasswordChanged));

        /// <summary>
        /// We will attach our behavior to a password box.
        /// </summary>
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordBoxBehavior), new PropertyMetadata(false, Attach));

        /// <summary>
        /// Indicates whether we are currently updating our view model.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxBehavior));

        /// <summary>
        /// Sets our attached behavior.
        /// </summary>
        /// <param name="dp">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        /// <summary>
        /// Gets our behavior.
        /// </summary>
        /// <param name="dp">The dependency object.</param>
        /// <returns>The value.</returns>
        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        /// <summary>
        /// Gets our password.
        /// </summary>
        /// <param name="dp">The dependency object.</param>
        /// <returns>A string.</returns>
        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        /// <summary>
        /// Sets our password.
        /// </summary>
        /// <param name="dp">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        /// <summary>
        /// Gets whether we are currently updating.
        /// </summary>
        /// <param name="e">The dependency object.</param>
        /// <returns>True if we are updating, else false.</returns>
        private static bool GetIsUpdating(DependencyObject e)
        {
            return (bool)e.GetValue(IsUpdatingProperty);
        }

        /// <summary>
        /// Sets whether we are currently updating.
        /// </summary>
        /// <param name="e">The dependency object.</param>
        /// <param name="o">The value.</param>
        private static void SetIsUpdating(DependencyObject e, bool o)
        {
            e.SetValue(IsUpdatingProperty, o);
        }

        /// <summary>
        /// Handles changes to the password.
        /// </summary>
        /// <param name="e">The dependency obje instance.</param>
        /// <param name="o">The dependency property event args.</param>
        private static void OnPasswordChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            // PasswordBox.Password is not a dependency property, so the attached Password value is
            // pushed into the control by hand here rather than through a binding on the control
            // itself.
            System.Windows.Controls.PasswordBox passwordbox = e as System.Windows.Controls.PasswordBox;
            // The attached property can be set on any element; anything other than a PasswordBox
            // is ignored, so the value is stored but never shown.
            if (passwordbox == null)
            {
                return;
            }

            // While PasswordChanged is copying the typed text out, this callback fires again with
            // the same text; writing it back would reset the caret to the start of the box, so the
            // write is skipped during that copy.
            if (!GetIsUpdating(passwordbox))
            {
                passwordbox.Password = (string)o.NewValue;
            }
        }
        /// <summary>
        /// Handles a change to the attach property.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The dependency property event args.</param>
        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Setting Attach on a non-PasswordBox is a no-op, so no handler is ever hooked and
            // Password stays one-way from the view model.
            PasswordBox passwordBox = sender as PasswordBox;

            if (passwordBox == null)
            {
                return;
            }

            // Attach only triggers this callback when its value changes, so setting true twice
            // subscribes once; true then false subscribes then unsubscribes, leaving no handler.
            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }

            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }
        }

        /// <summary>
        /// Handles changes to our password.
        /// </summary>
        /// <param name="e">The object which fired the event.</param>
        /// <param name="o">The routed event args.</param>
        private static void PasswordChanged(object e, RoutedEventArgs o)
        {
            var passwordBox = e as PasswordBox;

            // The flag must be raised before SetPassword and lowered after it, because SetPassword
            // synchronously runs OnPasswordChanged, which checks the flag to avoid writing the
            // text back into the box.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }
}
