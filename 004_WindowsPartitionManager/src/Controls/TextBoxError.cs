/*
 * Attached HasError and ErrorMessage properties that show or hide one ErrorAdorner over a TextBox.
 * A HasError change waits until the box is loaded before acting, while an ErrorMessage change acts
 * at once. Both read the current pair of values and hand them to PopulateTextBox, which reuses the
 * adorner already on the box or makes a new one, updates its message, and adds it to or removes it
 * from the adorner layer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WindowsPartitionManager.Controls
{
    public class TextBoxError
    {
        public static readonly DependencyProperty HasErrorProperty = DependencyProperty.RegisterAttached("HasError", typeof(bool), typeof(TextBoxError), new FrameworkPropertyMetadata(false, IsCustomTextChanged));
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.RegisterAttached("ErrorMessage", typeof(string), typeof(TextBoxError), new PropertyMetadata(string.Empty, TextChanged));

        public static bool GetHasError(DependencyObject obj) => (bool)obj.GetValue(HasErrorProperty);

        public static void SetHasError(DependencyObject obj, bool value) => obj.SetValue(HasErrorProperty, value);

        public static string GetErrorMessage(DependencyObject obj) => (string)obj.GetValue(ErrorMessageProperty);

        public static void SetErrorMessage(DependencyObject obj, string value) => obj.SetValue(ErrorMessageProperty, value);

        private static void IsCustomTextChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            if (!(e is TextBox box)) return;

            // The adorner layer only exists once the box is in the visual tree, so the marker
            // waits for Loaded unless the box is already loaded; IsPresent stops a second Loaded
            // from adding it again.
            box.Loaded += (s, a) =>
            {
                if (!IsPresent(box)) PopulateTextBox(box, TextBoxError.GetHasError(box), TextBoxError.GetErrorMessage(box));
            };
            if (box.IsLoaded) PopulateTextBox(box, TextBoxError.GetHasError(box), TextBoxError.GetErrorMessage(box));
        }

        private static void TextChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            // A null message is ignored, but an empty string still goes through and refreshes the
            // adorner.
            if ((string)o.NewValue == null || !(e is TextBox textbox)) return;

            var hasError = TextBoxError.GetHasError(textbox);
            var message = TextBoxError.GetErrorMessage(textbox);
            PopulateTextBox(textbox, hasError, message);
        }

        private static void PopulateTextBox(TextBox textBox, bool hasError, string message)
        {
            // Null means the box has no adorner layer yet, so the call does nothing.
            ErrorAdorner validationAdorner = GetValidationAdorner(textBox);

            if (validationAdorner == null) return;

            // The tooltip is reset to an empty string on every call, whether the marker is shown
            // or hidden.
            textBox.ToolTip = "";

            // When HasError is false, the else branch removes the adorner from the layer of the
            // element it adorns.
            if (hasError)
            {
                // The message is updated even when the adorner is already attached, so a new
                // ErrorMessage appears without re-adding it; the attach step runs once, because
                // IsPresent is true after the first Add.
                validationAdorner.ErrorMessage = message;
                if (!IsPresent(validationAdorner))
                {
                    validationAdorner.Child = null;
                    AdornerLayer.GetAdornerLayer(textBox)?.Add(validationAdorner);
                    validationAdorner.Revalidate();
                }
            }
            else
            {
                (AdornerLayer.GetAdornerLayer(validationAdorner.AdornedElement))?.Remove(validationAdorner);
            }
        }

        private static bool IsPresent(FrameworkElement e) => e?.Parent is AdornerLayer;

        /// <summary>
        /// Returns the first ErrorAdorner already on the box, so repeated calls share one marker;
        /// if there is none, a new unattached one is returned, and null comes back only when no
        /// layer is found.
        /// </summary>
        private static ErrorAdorner GetValidationAdorner(TextBox textBox)
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(textBox);

            if (adornerLayer != null)
            {
                var adorners = adornerLayer.GetAdorners(textBox);

                if (adorners != null)
                {
                    foreach (var adorner in adorners)
                       if (adorner is ErrorAdorner) return adorner as ErrorAdorner;
                }
                return new ErrorAdorner(textBox);
            }
            return null;
        }
    }
}
