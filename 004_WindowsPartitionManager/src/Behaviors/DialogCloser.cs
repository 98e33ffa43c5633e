/*
 * Registers a nullable-bool attached property named DialogResult, with a change callback hooked
 * through PropertyMetadata.
 */
using System.Windows;

namespace WindowsPartitionManager.Behaviors
{
    public static class DialogCloser
    {
        /// <summary>
        /// Only a callback is given, so the default value is null, the default of bool?.
        /// </summary>
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.RegisterAttached(
                "DialogResult",
                typeof(bool?),
                typeof(DialogCloser),
                new PropertyMetadata(DialogResultChanged));

        private static void DialogResultChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }
        public static void SetDialogResult(Window target, bool? value)
        {
        }
    }

}
