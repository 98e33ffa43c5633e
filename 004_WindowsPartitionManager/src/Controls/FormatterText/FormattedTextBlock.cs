/*
 * Renders a markup string as WPF inlines: TextFormatter.Parse splits FormattedText into typed
 * segments, and each segment becomes a plain, bold, italic, highlighted or link inline appended to
 * the TextBlock's Inlines. Rendering runs again when FormattedText or a brush or underline
 * property with a change callback is set, or when Refresh is called, and each run clears the
 * previous inlines first. Link inlines carry their own mouse handlers. A command segment executes
 * LinkCommand with the segment's command, and any other link raises the bubbling LinkClicked
 * routed event with a LinkClickedEventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls.FormatterText
{
    /// <summary>
    /// 格式化文本块控件 - 支持格式化文本和可点击链接
    /// </summary>
    public class FormattedTextBlock : TextBlock
    {
        // 依赖属性
        public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.Register(
            nameof(FormattedText), typeof(string), typeof(FormattedTextBlock),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender, OnFormattedTextChanged));

        /// <summary>
        /// Read only at click time, so changing the command needs no re-render; it receives the
        /// segment's command text as its parameter.
        /// </summary>
        public static readonly DependencyProperty LinkCommandProperty = DependencyProperty.Register(
            nameof(LinkCommand), typeof(System.Windows.Input.ICommand), typeof(FormattedTextBlock),
            new PropertyMetadata(null));

        public static readonly DependencyProperty LinkCommandParameterProperty = DependencyProperty.Register(
            nameof(LinkCommandParameter), typeof(object), typeof(FormattedTextBlock),
            new PropertyMetadata(null));

        /// <summary>
        /// The default highlight brush has alpha 100 of 255, so the highlight lets the background
        /// show through; changing it re-renders, so existing highlighted runs pick up the new
        /// brush.
        /// </summary>
        public static readonly DependencyProperty HighlightBackgroundProperty = DependencyProperty.Register(
            nameof(HighlightBackground), typeof(Brush), typeof(FormattedTextBlock),
            new PropertyMetadata(new SolidColorBrush(Color.FromArgb(100, 255, 235, 59)), OnColorChanged));

        public static readonly DependencyProperty HighlightForegroundProperty = DependencyProperty.Register(
            nameof(HighlightForeground), typeof(Brush), typeof(FormattedTextBlock),
            new PropertyMetadata(null, OnColorChanged));

        public static readonly DependencyProperty LinkForegroundProperty = DependencyProperty.Register(
            nameof(LinkForeground), typeof(Brush), typeof(FormattedTextBlock),
            new PropertyMetadata(null, OnColorChanged));

        /// <summary>
        /// No change callback here: the MouseEnter handler reads the hover brush at hover time, so
        /// a new value applies on the next hover without re-rendering.
        /// </summary>
        public static readonly DependencyProperty LinkHoverForegroundProperty = DependencyProperty.Register(
            nameof(LinkHoverForeground), typeof(Brush), typeof(FormattedTextBlock),
            new PropertyMetadata(null));

        public static readonly DependencyProperty LinkUnderlineProperty = DependencyProperty.Register(
            nameof(LinkUnderline), typeof(bool), typeof(FormattedTextBlock),
            new PropertyMetadata(true, OnColorChanged));

        // 路由事件
        public static readonly RoutedEvent LinkClickedEvent = EventManager.RegisterRoutedEvent(
            nameof(LinkClicked), RoutingStrategy.Bubble, typeof(EventHandler<LinkClickedEventArgs>), typeof(FormattedTextBlock));

        public string FormattedText
        {
            get => (string)GetValue(FormattedTextProperty);
            set => SetValue(FormattedTextProperty, value);
        }

        public ICommand LinkCommand
        {
            get => (ICommand)GetValue(LinkCommandProperty);
            set => SetValue(LinkCommandProperty, value);
        }

        public object LinkCommandParameter
        {
            get => GetValue(LinkCommandParameterProperty);
            set => SetValue(LinkCommandParameterProperty, value);
        }

        public Brush HighlightBackground
        {
            get => (Brush)GetValue(HighlightBackgroundProperty);
            set => SetValue(HighlightBackgroundProperty, value);
        }

        public Brush HighlightForeground
        {
            get => (Brush)GetValue(HighlightForegroundProperty);
            set => SetValue(HighlightForegroundProperty, value);
        }

        public Brush LinkForeground
        {
            get => (Brush)GetValue(LinkForegroundProperty);
            set => SetValue(LinkForegroundProperty, value);
        }

        public Brush LinkHoverForeground
        {
            get => (Brush)GetValue(LinkHoverForegroundProperty);
            set => SetValue(LinkHoverForegroundProperty, value);
        }

        public bool LinkUnderline
        {
            get => (bool)GetValue(LinkUnderlineProperty);
            set => SetValue(LinkUnderlineProperty, value);
        }

        public event EventHandler<LinkClickedEventArgs> LinkClicked
        {
            add { AddHandler(LinkClickedEvent, value); }
            remove { RemoveHandler(LinkClickedEvent, value); }
        }

        static FormattedTextBlock()
        {
            // Makes WPF look up the default theme style keyed by FormattedTextBlock instead of
            // TextBlock's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FormattedTextBlock), new FrameworkPropertyMetadata(typeof(FormattedTextBlock)));
        }

        private static void OnFormattedTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FormattedTextBlock control)
            {
                control.ParseAndRender();
            }
        }

        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FormattedTextBlock control)
            {
                control.ParseAndRender();
            }
        }

        /// <summary>
        /// 解析并渲染格式化文本
        /// </summary>
        public void Refresh()
        {
            // Rebuilds the inlines on demand, for changes that have no callback of their own. One
            // example is Foreground, which highlights and links copy as a fallback brush when they
            // are built.
            ParseAndRender();
        }

        private void ParseAndRender()
        {
            // Clearing first makes each render replace the previous content; a null or empty
            // FormattedText then leaves the block empty.
            Inlines.Clear();

            if (string.IsNullOrEmpty(FormattedText))
                return;

            // An exception from parsing or from building any inline lands in the catch, which
            // discards the inlines already added and shows the raw markup as one plain Run.
            try
            {
                var segments = TextFormatter.Parse(FormattedText);

                foreach (var segment in segments)
                {
                    var inline = CreateInline(segment);
                    if (inline != null)
                        Inlines.Add(inline);
                }
            }
            catch
            {
                Inlines.Clear();
                Inlines.Add(new Run(FormattedText));
            }
        }

        private Inline CreateInline(TextSegment segment)
        {
            // Brushes are read once per segment and stored on the Runs as local values, so later
            // brush changes show only after a re-render, which the color callbacks trigger.
            System.Windows.Media.Brush highlightBackground = HighlightBackground;
            System.Windows.Media.Brush highlightForeground = HighlightForeground;

            switch (segment.Type)
            {
                case TextSegmentType.Normal:
                    return new Run(segment.Text);

                case TextSegmentType.Bold:
                    return new Run(segment.Text) { FontWeight = FontWeights.Bold };

                case TextSegmentType.Italic:
                    return new Run(segment.Text) { FontStyle = FontStyles.Italic };

                case TextSegmentType.Highlight:
                    // When HighlightForeground is null the run takes the control's Foreground as
                    // it is at build time; the run is then wrapped in a Span.
                    var highlightRun = new Run(segment.Text)
                    {
                        Background = highlightBackground,
                        Foreground = highlightForeground ?? Foreground
                    };
                    return new Span(highlightRun);

                case TextSegmentType.Link:
                    return CreateLink(new Run(segment.Text), segment);

                // Segment types with no case here fall back to unformatted text rather than being
                // dropped.
                default:
                    return new Run(segment.Text);
            }
        }

        /// <summary>
        /// The handlers below capture this run and segment, so each link keeps its own state; links
        /// from an earlier render are discarded by Inlines.Clear.
        /// </summary>
        private Span CreateLink(Run run, TextSegment segment)
        {
            if (LinkUnderline)
                run.TextDecorations = System.Windows.TextDecorations.Underline;

            run.Foreground = LinkForeground ?? Foreground;

            // The tooltip shows the command text after a fixed prefix for command links, and the
            // link id otherwise.
            var span = new Span(run)
            {
                Cursor = System.Windows.Input.Cursors.Hand,
                ToolTip = segment.IsCommand ? $"执行命令: {segment.Command}" : segment.LinkId
            };

            // 鼠标进入
            span.MouseEnter += (s, e) =>
            {
                if (LinkHoverForeground != null)
                    run.Foreground = LinkHoverForeground;
            };

            // 鼠标离开
            span.MouseLeave += (s, e) =>
            {
                // Uses the property values current at leave time, so a LinkForeground change made
                // while hovering is honoured when the mouse leaves.
                run.Foreground = LinkForeground ?? Foreground;
            };

            // 鼠标点击
            span.MouseLeftButtonDown += (s, e) =>
            {
                // Command links never raise LinkClicked; if LinkCommand is null or CanExecute
                // returns false, the click does nothing.
                if (segment.IsCommand)
                {
                    // 执行命令
                    if (LinkCommand?.CanExecute(segment.Command) == true)
                        LinkCommand.Execute(segment.Command);
                }
                else
                {
                    // 触发链接点击事件
                    var args = new LinkClickedEventArgs(LinkClickedEvent, segment.LinkId, segment.Text);
                    // Bubbles up from this control, so an ancestor can handle LinkClicked for
                    // every link inside it.
                    OnLinkClicked(args);
                }

                // Marking the mouse event handled in both branches stops this MouseLeftButtonDown
                // from bubbling further.
                e.Handled = true;
            };

            return span;
        }

        private void OnLinkClicked(LinkClickedEventArgs args)
        {
            RaiseEvent(args);
        }
    }

    /// <summary>
    /// 链接点击事件参数
    /// </summary>
    public class LinkClickedEventArgs : RoutedEventArgs
    {
        private string linkId;
        private string linkText;

        public LinkClickedEventArgs(RoutedEvent routedEvent, string linkId, string linkText)
            : base(routedEvent)
        {
            this.linkId = linkId;
            this.linkText = linkText;
        }

        /// <summary>
        /// Both properties have setters, so a handler earlier on the route can change the values
        /// that later handlers see.
        /// </summary>
        public string LinkId
        {
            get => linkId;
            set => linkId = value;
        }

        public string LinkText
        {
            get => linkText;
            set => linkText = value;
        }
    }
}
