using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// A behavior which adds a watermark to a rich text box.
    /// </summary>
    public static class RichTextBoxWatermarkBehavior
    {
        /// <summary>
        /// The monitor property - indicates whether we are monitoring a value.
        /// </summary>
        public static readonly DependencyProperty MonitorProperty = DependencyProperty.RegisterAttached("Monitor", typeof(bool), typeof(RichTextBoxWatermarkBehavior), new PropertyMetadata(false, OnMonitoringPropertyChanged));

#pragma warning disable
        /// <summary>
        /// Indicates whether the document is empty.
        /// </summary>
        private static readonly DependencyPropertyKey IsDocumentEmptyPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsDocumentEmpty", typeof(bool), typeof(RichTextBoxWatermarkBehavior), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Indicates whether the document is empty.
        /// </summary>
        public static readonly DependencyProperty IsDocumentEmptyProperty = IsDocumentEmptyPropertyKey.DependencyProperty;
        #pragma warning restore

        /// <summary>
        /// Gets whether we are monitoring the rich text box.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <returns>True if we are monitoring, else false.</returns>
        public static bool GetMonitor(DependencyObject obj)
        {
            return (bool)obj.GetValue(MonitorProperty);
        }

        /// <summary>
        /// Sets whether we are monitoring.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetMonitor(DependencyObject obj, bool value)
        {
            obj.SetValue(MonitorProperty, value);
        }

        /// <summary>
        /// Gets whether the document is empty.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <returns>True if it is empty, else false.</returns>
        public static bool GetIsDocumentEmpty(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDocumentEmptyProperty);
        }

        /// <summary>
        /// Sets whether the document is empty.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <param name="value">The value.</param>
        private static void SetIsDocumentEmpty(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDocumentEmptyPropertyKey, value);
        }

        /// <summary>
        /// Monitors changes to whether we are monitoring this property.
        /// </summary>
        /// <param name="e">The dependency object.</param>
        /// <param name="o">The dependency property changed event args.</param>
        private static void OnMonitoringPropertyChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            RichTextBox richTextBox = e as RichTextBox;

            if (richTextBox == null)
            {
                return;
            }

            // Loaded is hooked as well as TextChanged so that a document filled before display,
            // with no later edit, still gets its emptiness computed once the box is on screen.
            if ((bool)o.NewValue == true)
            {
                richTextBox.Loaded += RichTextBoxLoaded;
                richTextBox.TextChanged += RichTextBoxTextChanged;
            }
            else
            {
                // Turning Monitor off unhooks both handlers but leaves IsDocumentEmpty at its last
                // value rather than resetting it.
                richTextBox.Loaded -= RichTextBoxLoaded;
                richTextBox.TextChanged -= RichTextBoxTextChanged;
            }
        }

        /// <summary>
        /// Handles the rich text box being loaded.
        /// </summary>
        /// <param name="e">The object which fired the event.</param>
        /// <param name="o">The routed event args.</param>
        private static void RichTextBoxLoaded(object e, RoutedEventArgs o)
        {
            RichTextBox richTextBox = e as RichTextBox;
            if (richTextBox != null)
            {
                UpdateWatermark(richTextBox);
            }
        }

        /// <summary>
        /// Handles the text changes within the rich text box.
        /// </summary>
        /// <param name="e">The object which fired the event.</param>
        /// <param name="o">The text changed event args.</param>
        private static void RichTextBoxTextChanged(object e, TextChangedEventArgs o)
        {
            RichTextBox richTextBox = e as RichTextBox;
            if (richTextBox != null)
            {
                UpdateWatermark(richTextBox);
            }
        }

        /// <summary>
        /// Updates the watermark on the richt text box.
        /// </summary>
        /// <param name="richTextBox">The rich text box to update.</param>
        private static void UpdateWatermark(RichTextBox richTextBox)
        {
            // The range spans the whole document, so the check reads all paragraphs' text,
            // including the paragraph break characters a FlowDocument adds.
            TextRange textRange = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
            // IsNullOrWhiteSpace rather than a length test is needed because even a blank document
            // yields line-break text; whitespace-only content, such as a few spaces, also counts
            // as empty and keeps the watermark visible.
            SetIsDocumentEmpty(richTextBox, string.IsNullOrWhiteSpace(textRange.Text));
        }
    }
}
