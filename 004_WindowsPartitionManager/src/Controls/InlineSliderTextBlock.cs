/*
 * Turns a tagged string into mixed inline content: the piece between the two markers becomes a
 * nested TextBlock styled with a brush and font size taken from resources, and the rest becomes
 * plain runs. Each InlineText change reaches the splitter through the property callback, and only
 * two or three pieces are acted on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using WindowsPartitionManager.Views.Slider;

namespace WindowsPartitionManager.Controls
{
    public class InlineSliderTextBlock : TextBlock
    {
        public static readonly DependencyProperty InlineTextProperty = DependencyProperty.Register(nameof(InlineText), typeof(string), typeof(InlineSliderTextBlock), new PropertyMetadata(string.Empty, InlineTextPropertyCallBack));

        public string InlineText
        {
            get => (string)GetValue(InlineTextProperty);
            set => SetValue(InlineTextProperty, value);
        }

        private static void InlineTextPropertyCallBack(DependencyObject e, DependencyPropertyChangedEventArgs o) => ((InlineSliderTextBlock)e)?.InlineSliderText((string)o.NewValue);

        private void InlineSliderText(string e)
        {
            if (string.IsNullOrEmpty(e)) return;

            // Empty pieces are dropped, so text, marker, word, marker loses its trailing empty
            // piece and gives two pieces; with more text after the second marker there are three.
            var inlines = e.Split(new string[] { C.LeftFontTag, C.RightFontTag }, StringSplitOptions.RemoveEmptyEntries);

            // Any other count, such as untagged text giving a single piece, leaves the current
            // content untouched.
            if (inlines.Length > 3 || inlines.Length < 2) return;

            if (inlines.Length == 2)
            {
                // Setting Text replaces any earlier inlines, so this branch needs no Clear before
                // appending the marked piece.
                this.Text = inlines[0];
                this.Inlines.Add(new TextBlock { Text = inlines[1], Foreground = Commons.Method.GetResource("Brush.Button.Background"), FontSize = Commons.Method.GetResource<double>("FontSize.Content2") });
            }
            else if (inlines.Length == 3)
            {
                // Clearing stops content from an earlier InlineText value piling up ahead of the
                // new pieces.
                this.Inlines.Clear();
                this.Inlines.Add(new Run(inlines[0]));
                this.Inlines.Add(new TextBlock { Text = inlines[1], Foreground = Commons.Method.GetResource("Brush.Button.Background"), FontSize = Commons.Method.GetResource<double>("FontSize.Content2") });
                this.Inlines.Add(new Run(inlines[2]));
            }

            this.VerticalAlignment = VerticalAlignment.Center;
            // Centering every inline keeps the nested block, which has its own font size, level
            // with the surrounding runs.
            foreach (var inline in this.Inlines) inline.BaselineAlignment = BaselineAlignment.Center;
        }
    }
}
