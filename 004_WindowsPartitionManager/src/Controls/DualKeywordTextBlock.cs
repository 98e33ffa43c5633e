/*
 * Extends the WPF TextBlock with two parallel sets of dependency properties, one set per keyword,
 * each holding the keyword string, a foreground brush, a font size, text decorations, an ICommand
 * and that command's parameter. The static constructor registers all twelve properties with
 * default values and attaches the same change callback to each, so a change to either keyword's
 * settings enters through OnDependencyPropertyChanged. Two private nested types carry intermediate
 * data between the private methods. Those methods' signatures lead from a string to a sequence of
 * TextSplitItem values, and from each item to a WPF Inline.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// Derives from TextBlock, so it keeps all the base layout and text behaviour. The members
    /// below only add per-keyword settings and helpers on top of it.
    /// </summary>
    public class DualKeywordTextBlock : TextBlock
    {
        /// <summary>
        /// Identifier for the KeywordOne string property. It is assigned once in the static
        /// constructor with a default of string.Empty, so an unset keyword reads as empty rather
        /// than null.
        /// </summary>
        public static readonly DependencyProperty KeywordOneProperty;

        public static readonly DependencyProperty KeywordTwoProperty;

        /// <summary>
        /// Identifier for the first keyword's Brush. Its default is null, meaning no brush is set
        /// unless one is assigned.
        /// </summary>
        public static readonly DependencyProperty KeywordOneForegroundProperty;

        public static readonly DependencyProperty KeywordTwoForegroundProperty;

        /// <summary>
        /// Identifier for the first keyword's font size, registered with the double default 0d. The
        /// default has to be a double because Register checks the default against the property
        /// type, and a plain int 0 would throw when the type initializes.
        /// </summary>
        public static readonly DependencyProperty KeywordOneFontSizeProperty;

        public static readonly DependencyProperty KeywordTwoFontSizeProperty;

        /// <summary>
        /// Identifier for the first keyword's TextDecorationCollection. Its default is null.
        /// </summary>
        public static readonly DependencyProperty KeywordOneTextDecorationsProperty;

        public static readonly DependencyProperty KeywordTwoTextDecorationsProperty;

        /// <summary>
        /// Identifier for the ICommand tied to the first keyword. Its default is null.
        /// </summary>
        public static readonly DependencyProperty KeywordOneCommandProperty;

        public static readonly DependencyProperty KeywordTwoCommandProperty;

        /// <summary>
        /// Identifier for the parameter paired with KeywordOneCommand. It is typed as object, so
        /// any value can be bound.
        /// </summary>
        public static readonly DependencyProperty KeywordOneCommandParameterProperty;

        public static readonly DependencyProperty KeywordTwoCommandParameterProperty;

        /// <summary>
        /// Groups three values: an integer position, the keyword string and a boolean flag.
        /// FindKeyword and GetIndexInfo are declared to return this type.
        /// </summary>
        private class TextWrapPointItem
        {
            public int Index { get; set; }

            public string Keyword { get; set; }

            public bool IsCallback { get; set; }
        }

        /// <summary>
        /// Pairs a piece of text with a KeywordType value. CreateInline takes one of these, and
        /// GetTextWrapPoints is declared to return a sequence of them.
        /// </summary>
        private class TextSplitItem
        {
            public string Text { get; set; }

            public KeywordType Type { get; set; }
        }

        /// <summary>
        /// The new modifier hides TextBlock.Text rather than overriding it. Code that holds a
        /// DualKeywordTextBlock reference reaches this member, while code that holds a plain
        /// TextBlock reference still reaches the base property.
        /// </summary>
        public new string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string KeywordOne
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string KeywordTwo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public Brush KeywordOneForeground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public Brush KeywordTwoForeground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public double KeywordOneFontSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public double KeywordTwoFontSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public TextDecorationCollection KeywordOneTextDecorations
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public TextDecorationCollection KeywordTwoTextDecorations
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public ICommand KeywordOneCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public ICommand KeywordTwoCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public object KeywordOneCommandParameter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public object KeywordTwoCommandParameter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Assigns every static readonly DependencyProperty field, and runs once before the type is
        /// first used. Each Register call takes its name from nameof on the matching CLR property,
        /// so renaming a property keeps the registered name in step, which XAML binding relies on.
        /// Registering the same name twice for this owner type throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DualKeywordTextBlock()
        {
            // Each registration supplies the same static callback. WPF invokes it after any of the
            // twelve values changes on an instance.
            KeywordOneProperty = DependencyProperty.Register(nameof(KeywordOne), typeof(string), typeof(DualKeywordTextBlock), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordTwoProperty = DependencyProperty.Register(nameof(KeywordTwo), typeof(string), typeof(DualKeywordTextBlock), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordOneForegroundProperty = DependencyProperty.Register(nameof(KeywordOneForeground), typeof(Brush), typeof(DualKeywordTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordTwoForegroundProperty = DependencyProperty.Register(nameof(KeywordTwoForeground), typeof(Brush), typeof(DualKeywordTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordOneFontSizeProperty = DependencyProperty.Register(nameof(KeywordOneFontSize), typeof(double), typeof(DualKeywordTextBlock), new PropertyMetadata(0d, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordTwoFontSizeProperty = DependencyProperty.Register(nameof(KeywordTwoFontSize), typeof(double), typeof(DualKeywordTextBlock), new PropertyMetadata(0d, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordOneTextDecorationsProperty = DependencyProperty.Register(nameof(KeywordOneTextDecorations), typeof(TextDecorationCollection), typeof(DualKeywordTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordTwoTextDecorationsProperty = DependencyProperty.Register(nameof(KeywordTwoTextDecorations), typeof(TextDecorationCollection), typeof(DualKeywordTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordOneCommandProperty = DependencyProperty.Register(nameof(KeywordOneCommand), typeof(ICommand), typeof(DualKeywordTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordTwoCommandProperty = DependencyProperty.Register(nameof(KeywordTwoCommand), typeof(ICommand), typeof(DualKeywordTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordOneCommandParameterProperty = DependencyProperty.Register(nameof(KeywordOneCommandParameter), typeof(object), typeof(DualKeywordTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));
            KeywordTwoCommandParameterProperty = DependencyProperty.Register(nameof(KeywordTwoCommandParameter), typeof(object), typeof(DualKeywordTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnDependencyPropertyChanged)));
        }

        /// <summary>
        /// The instance constructor adds nothing of its own; base TextBlock construction runs as
        /// usual.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DualKeywordTextBlock()
        {
        }

        /// <summary>
        /// Shared change callback for all twelve properties. The argument d is the instance whose
        /// value changed, and e carries the affected property together with its old and new values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnDependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshTextBlock()
        {
        }

        /// <summary>
        /// Declared to take the full text and return the pieces as TextSplitItem values. Each piece
        /// carries a KeywordType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<TextSplitItem> GetTextWrapPoints(string text)
        {
            return null;
        }

        /// <summary>
        /// Declared to take the text and an index, and to return a TextWrapPointItem for that
        /// position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TextWrapPointItem GetIndexInfo(string text, int index)
        {
            return null;
        }

        /// <summary>
        /// Because this method is static it cannot read the instance's keyword properties. The
        /// keyword to look for and the flag arrive as parameters, and the search starts at
        /// startIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TextWrapPointItem FindKeyword(string text, int startIndex, string keyword, bool isCallback)
        {
            return null;
        }

        /// <summary>
        /// Instance method, so it can read this control's per-keyword settings when it turns one
        /// TextSplitItem into an Inline.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Inline CreateInline(TextSplitItem splitItem)
        {
            return null;
        }

        /// <summary>
        /// Takes the text, a link flag and every styling value explicitly: brush, font size,
        /// decorations, command and command parameter. One method can therefore build the inline
        /// for either keyword.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Inline NewInline(string text, bool isLink, Brush brush, double fontSize, TextDecorationCollection textDecorations, ICommand command, object commandParameter)
        {
            return null;
        }
    }
}
