/*
 * Shows a string in a TextBlock and restyles matches of Keyword inside it. Setting Text, Keyword,
 * KeywordTwo or EnableKeywordClick calls OnKeywordPropertyChanged. That calls SetValueText, which
 * replaces all inlines with one Run of the text and then runs SetText KeywordCount times. SetText
 * walks the text runs and the '\r'-separated lines, finds keyword matches and applies the Keyword*
 * brushes, weight, style, decorations and size to them as TextRanges. The style properties have no
 * change callback, so a new value shows only at the next rebuild. Releasing the left mouse button
 * over the control raises the bubbling KeywordClick event with the current Keyword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using TS.MvvmLight.Common.Controls;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// 多关键字文本块控件
    /// </summary>
    /// <remarks>双击单词可以实现事件</remarks>
    /// <example><![CDATA[
    /// <Controls:MultiKeyWordTextBlock TextWrapping="Wrap" DockPanel.Dock="Top" MaxWidth="565"
    ///                                 TagSecond="{Binding ElementName=TbxMessage}"
    ///                                 KeywordClick="MultiKeyWordTextBlock_KeywordClick"
    ///                                 Keyword="{Binding ElementName=TbxMessage, Path=SelectedText}"
    ///                                               >
    /// <![CDATA[
    ///         <![CDATA[
    ///             <Controls:MultiKeyWordTextBlock.Text>
    ///                 字符串
    ///             </Controls:MultiKeyWordTextBlock.Text>
    ///         <![CDATA[
    /// </Controls:MultiKeyWordTextBlock>]]></example>
    public class MultiKeyWordTextBlock : TextBlock
    {
        /// <summary>
        /// Registered with this class as owner, so it is a separate property from TextBlock's own
        /// Text. What the control displays is the Inlines that SetValueText builds from this value.
        /// </summary>
        public static readonly DependencyProperty TextProperty;

        public static readonly DependencyProperty KeywordProperty;

        /// <summary>
        /// SetText reads KeywordTwo only to turn a blank value into an empty string. Matching and
        /// highlighting use Keyword alone.
        /// </summary>
        public static readonly DependencyProperty KeywordTwoProperty;

        public static readonly DependencyProperty KeywordForegroundProperty;

        public static readonly DependencyProperty KeywordBackgroundProperty;

        public static readonly DependencyProperty KeywordFontWeightProperty;

        public static readonly DependencyProperty KeywordFontStyleProperty;

        public static readonly DependencyProperty KeywordTextDecorationsProperty;

        public static readonly DependencyProperty KeywordFontSizeProperty;

        /// <summary>
        /// Sets how many times SetValueText runs SetText. With the default of 0 nothing is
        /// highlighted. It has no change callback, so changing it alone does not rebuild the text.
        /// </summary>
        public static readonly DependencyProperty KeywordCountProperty;

        /// <summary>
        /// Holds an arbitrary extra object for callers, such as the element bound in the class
        /// example. This class only stores it.
        /// </summary>
        public static readonly DependencyProperty TagSecondProperty;

        public static readonly DependencyProperty EnableKeywordClickProperty;

        public static readonly RoutedEvent KeywordClickEvent;

        /// <summary>
        /// Collects every TextRange that SetText styles. It is cleared at the start of each
        /// rebuild, so it describes only the latest text and keyword.
        /// </summary>
        private List<TextRange> textRangeList = new List<TextRange>();

        /// <summary>
        /// 字符串
        /// </summary>
        /// <example>
        /// <![CDATA[
        ///     <![CDATA[
        ///         <Controls:MultiKeyWordTextBlock >
        ///             <Controls:MultiKeyWordTextBlock.Text>
        ///                 字符串
        ///             </Controls:MultiKeyWordTextBlock.Text>
        ///         <![CDATA[
        ///     </Controls:MultiKeyWordTextBlock>
        /// ]]>
        /// </example>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Keyword
        {
            get { return (string)GetValue(KeywordProperty); }
            set { SetValue(KeywordProperty, value); }
        }

        public string KeywordTwo
        {
            get { return (string)GetValue(KeywordTwoProperty); }
            set { SetValue(KeywordTwoProperty, value); }
        }

        public System.Windows.Media.Brush KeywordForeground
        {
            get { return (System.Windows.Media.Brush)GetValue(KeywordForegroundProperty); }
            set { SetValue(KeywordForegroundProperty, value); }
        }

        public System.Windows.Media.Brush KeywordBackground
        {
            get { return (System.Windows.Media.Brush)GetValue(KeywordBackgroundProperty); }
            set { SetValue(KeywordBackgroundProperty, value); }
        }

        public FontWeight KeywordFontWeight
        {
            get { return (FontWeight)GetValue(KeywordFontWeightProperty); }
            set { SetValue(KeywordFontWeightProperty, value); }
        }

        public FontStyle KeywordFontStyle
        {
            get { return (FontStyle)GetValue(KeywordFontStyleProperty); }
            set { SetValue(KeywordFontStyleProperty, value); }
        }


        public TextDecorationCollection KeywordTextDecorations
        {
            get { return (TextDecorationCollection)GetValue(KeywordTextDecorationsProperty); }
            set { SetValue(KeywordTextDecorationsProperty, value); }
        }

        public System.Double KeywordFontSize
        {
            get { return (double)GetValue(KeywordFontSizeProperty); }
            set { SetValue(KeywordFontSizeProperty, value); }
        }


        public int KeywordCount
        {
            get { return (int)GetValue(KeywordCountProperty); }
            set { SetValue(KeywordCountProperty, value); }
        }

        public bool EnableKeywordClick
        {
            get { return (bool)GetValue(EnableKeywordClickProperty); }
            set { SetValue(EnableKeywordClickProperty, value); }
        }

        public event KeywordRoutedEventHandler KeywordClick
        {
            add { AddHandler(KeywordClickEvent, value); }
            remove { RemoveHandler(KeywordClickEvent, value); }
        }

        public object TagSecond
        {
            get { return GetValue(TagSecondProperty); }
            set { SetValue(TagSecondProperty, value); }
        }

        public MultiKeyWordTextBlock()
        {
            // Any left-button release anywhere on the control reaches the click handler, not only
            // a release over a highlighted word.
            MouseLeftButtonUp += MultiKeyWordTextBlock_KeywordClick;
        }

        static MultiKeyWordTextBlock()
        {
            // Only EnableKeywordClick, Text, Keyword and KeywordTwo get OnKeywordPropertyChanged,
            // so changing one of these four rebuilds the inlines and reapplies highlighting.
            EnableKeywordClickProperty = DependencyProperty.Register("EnableKeywordClick", typeof(bool), typeof(MultiKeyWordTextBlock), new PropertyMetadata(false, OnKeywordPropertyChanged));
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(MultiKeyWordTextBlock), new PropertyMetadata(null, OnKeywordPropertyChanged));
            KeywordProperty = DependencyProperty.Register("Keyword", typeof(string), typeof(MultiKeyWordTextBlock), new PropertyMetadata(null, OnKeywordPropertyChanged));
            KeywordTwoProperty = DependencyProperty.Register("KeywordTwo", typeof(string), typeof(MultiKeyWordTextBlock), new PropertyMetadata(null, OnKeywordPropertyChanged));

            // By default matches get a red foreground and a transparent background. Because there
            // is no callback, changing these brushes leaves ranges that are already styled as they
            // are.
            KeywordForegroundProperty = DependencyProperty.Register("KeywordForeground", typeof(System.Windows.Media.Brush), typeof(MultiKeyWordTextBlock), new PropertyMetadata(System.Windows.Media.Brushes.Red));
            KeywordBackgroundProperty = DependencyProperty.Register("KeywordBackground", typeof(System.Windows.Media.Brush), typeof(MultiKeyWordTextBlock), new PropertyMetadata(System.Windows.Media.Brushes.Transparent));
            // AffectsRender only forces a redraw. New decorations reach the text only when a later
            // rebuild reapplies them.
            KeywordTextDecorationsProperty = DependencyProperty.Register("KeywordTextDecorations", typeof(TextDecorationCollection), typeof(MultiKeyWordTextBlock), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            // The default of 0.0 is a sentinel: SetText skips FontSize when the value is 0.0, so
            // matches keep the inherited size.
            KeywordFontSizeProperty = DependencyProperty.Register("KeywordFontSize", typeof(double), typeof(MultiKeyWordTextBlock), new PropertyMetadata(0.0));

            KeywordCountProperty = DependencyProperty.Register("KeywordCount", typeof(int), typeof(MultiKeyWordTextBlock), new PropertyMetadata(0));

            TagSecondProperty = DependencyProperty.Register("TagSecond", typeof(object), typeof(MultiKeyWordTextBlock), new FrameworkPropertyMetadata(null));
            KeywordFontWeightProperty = DependencyProperty.Register("KeywordFontWeight", typeof(FontWeight), typeof(MultiKeyWordTextBlock), new PropertyMetadata(FontWeights.Normal));
            KeywordFontStyleProperty = DependencyProperty.Register("KeywordFontStyle", typeof(FontStyle), typeof(MultiKeyWordTextBlock), new PropertyMetadata(FontStyles.Normal));




            // Bubble routing lets a parent element handle KeywordClick as well as handlers
            // attached to the control.
            KeywordClickEvent = EventManager.RegisterRoutedEvent("KeywordClick", RoutingStrategy.Bubble, typeof(KeywordRoutedEventHandler), typeof(MultiKeyWordTextBlock));
        }

        /// <summary>
        /// Rebuilds the content from scratch. A null input returns early and leaves the previous
        /// inlines and ranges in place.
        /// </summary>
        private void SetValueText(string input)
        {
            String text = input as string;
            if (text == null)
                return;
            this.textRangeList.Clear();
            // Clearing and adding one plain Run means each pass of SetText starts from unstyled
            // text. Offsets are then counted against the whole string, not against fragments left
            // by an earlier highlight.
            this.Inlines.Clear();
            this.Inlines.Add(new Run(text));
            for (int i = 0; i < this.KeywordCount; i++)
            {
                this.SetText(text, EnableKeywordClick);
            }
        }

        /// <summary>
        /// Shared change callback for the four rebuilding properties. It always rebuilds from the
        /// current Text, whichever property changed.
        /// </summary>
        private static void OnKeywordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sw = d as MultiKeyWordTextBlock;
            if (sw == null)
                return;
            sw.SetValueText(sw.Text);
        }

        /// <summary>
        /// Finds occurrences of Keyword in the text and styles each accepted one as a TextRange.
        /// </summary>
        private void SetText(string text, bool _EnableKeywordClick = false)
        {
            // Captures Keyword before the blank check below. The break for spaced keywords near
            // the end of the loop tests this captured value.
            var keyword = Keyword;
            if (text != null && this != null)
            {

                // SetCurrentValue replaces a null or whitespace keyword with an empty string
                // without removing a binding, so the Split calls below never see null. Because
                // Keyword carries the change callback, a real change here triggers another
                // rebuild.
                if (null == Keyword || "" == Keyword || string.IsNullOrWhiteSpace(Keyword))
                {
                    this.SetCurrentValue(KeywordProperty, "");
                }
                if (null == KeywordTwo || "" == KeywordTwo || string.IsNullOrWhiteSpace(KeywordTwo))
                {
                    this.SetCurrentValue(KeywordTwoProperty, "");
                }
                TextPointer pointer = base.ContentStart;

                //反向
                var texts = text.Split('\r');
                // Starts at the end of the content and moves back one context position after each
                // text run the outer loop handles. This makes it the anchor from which highlight
                // offsets are measured.
                TextPointer positionAtOffsetreverse = base.ContentEnd;
                // Visits every context position from ContentStart up to and including ContentEnd.
                while (pointer != null && pointer.CompareTo(base.ContentEnd) <= 0)
                {
                    // ContentStart has no earlier position, so the loop moves forward without any
                    // matching.
                    if (pointer.GetNextContextPosition(LogicalDirection.Backward) == null)
                    {
                        pointer = pointer.GetNextContextPosition(LogicalDirection.Forward);
                        continue;
                    }
                    // Only handles a position whose preceding context position closes a text run.
                    if (pointer.GetNextContextPosition(LogicalDirection.Backward).GetPointerContext(LogicalDirection.Backward) == TextPointerContext.Text)
                    {
                        var run = pointer.GetNextContextPosition(LogicalDirection.Backward).GetTextInRun(LogicalDirection.Backward);
                        var texttemp = run;
                        // Lines are scanned from last to first, which pairs with measuring offsets
                        // backward from the anchor.
                        var textTempArrays = texts.Reverse();
                        // The offset back from the anchor starts at the length of the current run.
                        int num = texttemp.Length;
                        foreach (var posttext in textTempArrays)
                        {
                            int num1 = 0;
                            // num1 becomes the run text's index in the line, or 0 if the line does
                            // not contain it. It is added to the offset and also sets how many
                            // trailing characters the search ignores.
                            if (posttext.Contains(texttemp))
                            {
                                num1 = posttext.IndexOf(texttemp);
                            }
                            else
                            {
                                num1 = 0;
                            }
                            num = num + num1;
                            // Repeats the search on the same line until no match is accepted. Each
                            // accepted match grows num1, which shortens the searched prefix.
                            while(true)
                            {
                                #region 关键字匹配方式
                                int num2 = -1;
                                int indexText = 0;
                                // Keyword is split on spaces. Empty pieces from doubled or
                                // trailing spaces are skipped below.
                                var keywords = Keyword.Split(' ');
                                var count = 0;
                                foreach (var k in keywords)
                                {
                                    if (k != "")
                                        count++;
                                }
                                if (keywords.Length >= count)
                                {
                                    foreach (var k in keywords)
                                    {
                                        if (k != "")
                                        {
                                            // Searches only the first Length - num1 characters of
                                            // the line, starting at indexText. For example, with
                                            // Keyword "ab" and line "xxab" where num1 is 0, the
                                            // match is at 2.
                                            indexText = (posttext.Remove(posttext.Length - num1)).IndexOf(k, indexText);
                                            if (indexText != -1)
                                            {
                                                // A match that reaches the end of the line is
                                                // accepted. In the "xxab" example, 2 + 2 >= 4, so
                                                // num2 becomes 2.
                                                if (indexText + k.Length >= posttext.Length)
                                                {

                                                    // num2 is set only when Keyword has no space.
                                                    // Otherwise it stays -1 and the line ends without a
                                                    // highlight.
                                                    if (keywords.Length < 2)
                                                        num2 = indexText;
                                                    indexText += k.Length;
                                                }
                                                else
                                                {
                                                    // A match not at the line end counts only if the
                                                    // next character, as a string, equals one of the
                                                    // keyword pieces. For "abx" with keyword "ab", 'x'
                                                    // fails, so nothing is styled.
                                                    if (keywords.ToList().Any(i=>i==posttext[indexText + k.Length].ToString()))
                                                    {
                                                        if (keywords.Length < 2)
                                                            num2 = indexText;
                                                        indexText += k.Length;
                                                    }
                                                    else
                                                    {
                                                        indexText += k.Length;
                                                        continue;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Once a piece is not found in the remaining prefix,
                                                // the other pieces are not searched.
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    break;
                                }
                                #endregion 关键字匹配之前的方式
                                // No accepted match on this line, so matching moves on to the next
                                // line.
                                if (num2 == -1)
                                {
                                    break;
                                }
                                var key = this.Keyword;
                                // Builds the highlighted text from the non-empty pieces joined by
                                // single spaces, so "a  b" becomes "a b".
                                if (Keyword.Contains(" "))
                                {
                                    key = "";
                                    foreach (var k in keywords)
                                    {
                                        if (k != "")
                                        {
                                            key += k + " ";
                                        }

                                    }
                                    key = key.Remove(key.Length - 1);
                                }
                                // The range starts num - num2 symbols from the anchor and covers
                                // key.Length symbols. For "xxab" with run length 4, num1 0 and
                                // num2 2, the offset is 2.
                                TextPointer start = positionAtOffsetreverse.GetPositionAtOffset(num - num2, LogicalDirection.Backward);
                                TextPointer end = start.GetPositionAtOffset(key.Length, LogicalDirection.Forward);

                                TextRange textRange = new TextRange(start, end);
                                textRange.ApplyPropertyValue(TextElement.ForegroundProperty, KeywordForeground);

                                textRange.ApplyPropertyValue(TextElement.BackgroundProperty, KeywordBackground);
                                textRange.ApplyPropertyValue(TextElement.FontWeightProperty, KeywordFontWeight);
                                textRange.ApplyPropertyValue(TextElement.FontStyleProperty, KeywordFontStyle);
                                // Decorations are applied only when set, so by default the
                                // inherited decorations stay.
                                if (this.KeywordTextDecorations != null)
                                    textRange.ApplyPropertyValue(Inline.TextDecorationsProperty, KeywordTextDecorations);
                                if (this.KeywordFontSize != 0.0)
                                    textRange.ApplyPropertyValue(TextElement.FontSizeProperty, KeywordFontSize);
                                this.textRangeList.Add(textRange);
                                // Drops the matched length from the end of the searched prefix. In
                                // the "xxab" example the next pass searches only "xx", finds
                                // nothing and ends the loop.
                                num1 += key.Length;
                                // With a spaced keyword, each line gets at most one pass through
                                // the match loop.
                                if (keyword.Contains(" "))
                                {
                                    break;
                                }
                            }
                        }
                        // Moves the anchor back past the run just handled, so offsets for the next
                        // run are measured from its end.
                        positionAtOffsetreverse = positionAtOffsetreverse.GetNextContextPosition(LogicalDirection.Backward);
                    }
                    pointer = pointer.GetNextContextPosition(LogicalDirection.Forward);
                }
            }
        }

        /// <summary>
        /// A click on the text raises KeywordClick with the keyword while EnableKeywordClick is set.
        /// </summary>
        private void MultiKeyWordTextBlock_KeywordClick(object sender, MouseButtonEventArgs e)
        {
            // The event carries the whole Keyword string, not the clicked word. Nothing is raised
            // while EnableKeywordClick is false or Keyword is null or empty.
            if (EnableKeywordClick && !string.IsNullOrEmpty(Keyword))
                RaiseEvent(new KeywordRoutedEventArgs(KeywordClickEvent, this, Keyword));
        }
    }
}
