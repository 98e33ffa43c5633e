/*
 * A TextBox that edits a numeric Value kept between Minimum and Maximum. Template buttons and a
 * right-click step it by amounts chosen by Unit. Typed characters are filtered and reparsed into
 * Value on each keystroke, and a typed 'k' rescales the number by powers of 1024. CommitInput runs
 * on Enter, on losing focus and after each button step; it clamps Value and rewrites Text. Changes
 * to Value, Minimum or Maximum recompute UpEnabled and DownEnabled for the template to bind to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WindowsPartitionManager.Controls
{
    [TemplatePart(Name = "PART_up", Type = typeof(Button))]
    [TemplatePart(Name = "PART_down", Type = typeof(Button))]
    public class UpDownTextBox : TextBox
    {
        /// <summary>
        /// Numeric content of the box; steps add multiples of the MB, GB and T constants to it, and
        /// CommitInput writes it back into Text.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public uint Digits
        {
            get { return (uint)GetValue(DigitsProperty); }
            set { SetValue(DigitsProperty, value); }
        }
        /// <summary>
        /// Chooses the step sizes for the buttons and the right-click, and the starting marker
        /// count when 'k' is typed.
        /// </summary>
        public DigitUnit Unit
        {
            get { return (DigitUnit)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        /// <summary>
        /// Written by UpdateState whenever Value, Minimum or Maximum changes.
        /// </summary>
        public bool UpEnabled
        {
            get { return (bool)GetValue(UpEnabledProperty); }
            set { SetValue(UpEnabledProperty, value); }
        }
        public bool DownEnabled
        {
            get { return (bool)GetValue(DownEnabledProperty); }
            set { SetValue(DownEnabledProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty;
        public static readonly DependencyProperty DigitsProperty;
        public static readonly DependencyProperty UnitProperty;
        
        public static readonly DependencyProperty MinimumProperty;
        public static readonly DependencyProperty MaximumProperty;
        public static readonly DependencyProperty UpEnabledProperty;
        public static readonly DependencyProperty DownEnabledProperty;

        private Button _PART_up;
        private Button _PART_down;
        private Button _clear;

        /// <summary>
        /// Binary sizes: T is 2^40, GB is 2^30 and MB is 2^20, so a 1 GB step adds 1073741824 to
        /// Value.
        /// </summary>
        private const long T = 0x10000000000;
        private const long GB = 0x40000000;
        private const long MB = 0x100000;
        /// <summary>
        /// A fixed '.' separator and no grouping make parsing and formatting ignore the current
        /// culture, so "1,5" does not parse.
        /// </summary>
        static readonly NumberFormatInfo NFI = new NumberFormatInfo() { NumberDecimalSeparator = ".", NumberGroupSeparator = "" };


        /// <summary>
        /// Minimum and Maximum use ValueChanged and Value uses VChange; both callbacks end in
        /// UpdateState.
        /// </summary>
        static UpDownTextBox()
        {
            DownEnabledProperty = DependencyProperty.Register(
                "DownEnabled",
                typeof(bool),
                typeof(UpDownTextBox),
                new PropertyMetadata(false));

            MaximumProperty = DependencyProperty.Register(
                "Maximum",
                typeof(double),
                typeof(UpDownTextBox),
                new PropertyMetadata(0D, ValueChanged));

            DigitsProperty = DependencyProperty.Register(
                "Digits",
                typeof(uint),
                typeof(UpDownTextBox),
                new PropertyMetadata(1U));

            UpEnabledProperty = DependencyProperty.Register(
                "UpEnabled",
                typeof(bool),
                typeof(UpDownTextBox),
                new PropertyMetadata(true));

            ValueProperty = DependencyProperty.Register(
                "Value",
                typeof(double), typeof(UpDownTextBox),
                new PropertyMetadata(0D, VChange));

            MinimumProperty = DependencyProperty.Register(
                "Minimum", typeof(double),
                typeof(UpDownTextBox),
                new PropertyMetadata(0D, ValueChanged));

            UnitProperty = DependencyProperty.Register(
                "Unit",
                typeof(DigitUnit),
                typeof(UpDownTextBox),
                new PropertyMetadata(DigitUnit.MB));
        }

        public UpDownTextBox()
        {
        }

        private static void ValueChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            (e as UpDownTextBox).UpdateState();
        }

        /// <summary>
        /// Each flag needs a strict comparison: with Value 5 and Maximum 5, up is disabled, and
        /// with Minimum 0, down stays enabled.
        /// </summary>
        private void UpdateState()
        {
            UpEnabled = Value < Maximum;
            DownEnabled = Value > Minimum;
        }

        private static void VChange(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            UpDownTextBox udtk = e as UpDownTextBox;
            udtk.UpdateState();
        }

        /// <summary>
        /// The buttons are made non-focusable so clicking them leaves keyboard focus in the text
        /// box, and the handlers call Focus to keep it there. The parts are fetched with 'as', so a
        /// template lacking either one throws at the Focusable assignment.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _PART_up = GetTemplateChild("PART_up") as Button;
            _PART_down = GetTemplateChild("PART_down") as Button;
            _PART_up.Focusable = false;
            _PART_down.Focusable = false;

            LostKeyboardFocus += HandleLostKeyboardFocus;
            _PART_up.Click += UpButtonClick;
            _PART_down.Click += DownButtonFineClick;

            PreviewKeyDown += HandlePreviewKeyDown;
            MouseRightButtonDown += HandleMouseRightButtonDown;
            _PART_down.Click += DownButtonClick;
        }

        /// <summary>
        /// LostKeyboardFocus also fires when focus moves into a child element, so the commit runs
        /// only once focus has left the control and all of its descendants.
        /// </summary>
        private void HandleLostKeyboardFocus(object e, KeyboardFocusChangedEventArgs o)
        {
            if (IsKeyboardFocusWithin == false)
            {
                CommitInput();
            }
        }

        /// <summary>
        /// Subtracts the smallest step: 0.1 MB (104857.6) for MB, 0.01 GB, or 0.001 T; any other
        /// Unit subtracts zero. There is no CommitInput here, so clamping and the Text refresh wait
        /// for the next commit.
        /// </summary>
        private void HandleMouseRightButtonDown(object e, MouseButtonEventArgs o)
        {
            Value -= Unit switch
            {
                DigitUnit.MB => 0.1d * MB,
                DigitUnit.GB => 1 / 100d * GB,
                DigitUnit.TB => 1 / 1000d * T,
                _ => 0,
            };
        }

        /// <summary>
        /// Medium step: 1 MB, 0.1 GB or 0.01 T, then a clamp and reformat through CommitInput.
        /// </summary>
        private void DownButtonFineClick(object e, RoutedEventArgs o)
        {
            Value -= Unit switch
            {
                DigitUnit.MB => 1d * MB,
                DigitUnit.GB => 1 / 10d * GB,
                DigitUnit.TB => 1 / 100d * T,
                _ => 0,
            };
            CommitInput();
            this.Focus();
        }

        /// <summary>
        /// Coarse step: 10 MB, 1 GB or 0.1 T, the same amounts that UpButtonClick adds.
        /// </summary>
        private void DownButtonClick(object e, RoutedEventArgs o)
        {
            Value -= Unit switch
            {
                DigitUnit.MB => 10d * MB,
                DigitUnit.GB => 1d * GB,
                DigitUnit.TB => 1 / 10d * T,
                _ => 0,
            };
            CommitInput();
            this.Focus();
        }

        private void UpButtonClick(object e, RoutedEventArgs o)
        {
            // The value is clamped after the step, so the result stays within Maximum.
            Value += Unit switch
            {
                DigitUnit.MB => 10d * MB,
                DigitUnit.GB => 1d * GB,
                DigitUnit.TB => 1 / 10d * T,
                _ => 0,
            };
            CommitInput();
            this.Focus();
        }

        /// <summary>
        /// Value is already parsed on each keystroke, so Enter only clamps it and normalizes Text.
        /// </summary>
        private void HandlePreviewKeyDown(object e, KeyEventArgs o)
        {
            if (o.Key == Key.Enter)
            {
                CommitInput();
            }
        }
        /// <summary>
        /// Blocks the whole input in three cases: any character other than a digit, '.' or 'k'; a
        /// second dot; or anything at all once Text holds a 'k'.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            foreach (var item in e.Text)
            {
                if (!("0123456789.k".Contains(item)))
                {
                    e.Handled = true;
                    return;
                }
            }
            if (e.Text.Contains(".") && this.Text.Contains('.'))
            {
                e.Handled = true;
                return;
            }
            if ((this.Text.Contains('k')))
            {
                e.Handled = true;
                return;
            }
            if (e.Text.Contains('k'))
            {
                string ect = this.Text;
                // The typed number is read from the text below, so the start is one unit, not Value.
                double value = 1d;
                value *= 1024d;
                // Sets how many 'k' markers the formatted text gets: 0 for MB, GB and TB, and 1 to
                // 3 for MiB, GiB and TiB.
                byte digit = 0;
                switch (Unit)
                {
                    case DigitUnit.MiB:
                        digit = 1;
                        break;
                    case DigitUnit.GiB:
                        digit = 2;
                        break;
                    case DigitUnit.TiB:
                        digit = 3;
                        break;
                    default:
                        break;
                }
                // For the binary units, each pass drops the last character of the text and divides
                // value by 1024. It stops once fewer than two characters remain or value falls
                // below 1. The decimal units break out at once.
                while (true)
                {
                    if ((ect.Length < 2) || (value < 1)
                        || (Unit == DigitUnit.MB) || (Unit == DigitUnit.GB) || (Unit == DigitUnit.TB))
                    {
                        break;
                    }
                    value /= 1024d;
                    digit++;
                    ect = ect.Substring(0, ect.Length - 1);
                }
                // Marking the event handled keeps the 'k' itself out of the text box.
                e.Handled = true;
                // Removes the dot, parses the digits as an integer, then divides by ten raised to
                // the number of characters the parsed integer lacks. For example, Unit MB with
                // text "3" gives 1024 × 3 / 10^0 = 3072, shown as "3072". If parsing fails, value
                // becomes 1024.
                if (!ulong.TryParse(ect.Replace(".", ""), out var match))
                {
                    value = 1024d;
                }
                else
                {
                    var dBefore = match.ToString().Length;
                    value *= match;
                    value /= Math.Pow(10, ect.Length - dBefore);
                    value = Math.Round(value, 0);
                }

                var displayFormat = FormatWithByte(value, digit);
                this.Text = displayFormat;
                // CommitInput then clamps the new Value and replaces the text with the Stack
                // display format, and SelectAll leaves that text ready to be overwritten.
                Value = value;
                CommitInput();
                SelectAll();
                return;
            }
            // Outside the 'k' branch the character is inserted normally, and the whole text is
            // reparsed so Value follows every keystroke.
            base.OnTextInput(e);

            try
            {
                Value = GetDoubleFromString(this.Text);
            }
            catch (InvalidCastException)
            {
                // Unparsable text, such as a lone "." typed into an empty box, is replaced by the
                // display text of the current Value.
                ReturnLastValue();
            }
        }

        private void ReturnLastValue()
        {
            Text = Stack.AutoDisplayFormat(Value);
        }

        /// <summary>
        /// Clamps Value into [Minimum, Maximum] (Value 150 with Maximum 100 becomes 100) and
        /// rewrites Text from it. Assigning Value here also triggers UpdateState.
        /// </summary>
        public void CommitInput()
        {
            if (Value < Minimum || Value > Maximum)//if did not passed
            {
                Value = Math.Min(Math.Max(Value, Minimum), Maximum);//return to base
            }
            Text = Stack.AutoDisplayFormat(Value);
        }

        /// <summary>
        /// Prints e with 80 fixed decimals, trims trailing zeros and a bare dot, then appends o 'k'
        /// markers. For example, 3072 with o 0 gives "3072" and 2.5 with o 2 gives "2.5kk". An
        /// empty result becomes "0" with no markers.
        /// </summary>
        private string FormatWithByte(double e, byte o)
        {
            var stringEo = e.ToString("F80", NFI).TrimEnd('0');
            return stringEo.Length == 0 ? "0" : (stringEo.EndsWith(NFI.NumberDecimalSeparator) ? stringEo.Substring(0, stringEo.Length - NFI.NumberDecimalSeparator.Length) : stringEo) +
                o switch
                {
                    0 => "",
                    1 => "k",
                    2 => "kk",
                    3 => "kkk",
                    _ => "",
                };
        }

        /// <summary>
        /// Reads a leading number plus an optional T, G or M suffix, so "1.5G" gives 1.5 × 2^30 =
        /// 1610612736. Typing cannot add these letters because OnTextInput rejects them. An empty
        /// or non-numeric number part throws InvalidCastException, which OnTextInput catches.
        /// </summary>
        private double GetDoubleFromString(string e)
        {
            var regex = new Regex(@"(\d*\.?\d*)(T|G|M)?");

            var match = regex.Match(e);

            var numberPart = match.Groups[1].Value;
            var unitPart = match.Groups[2].Value;

            if (!double.TryParse(numberPart, NumberStyles.Float, NFI, out var returnValue))
            {
                throw new InvalidCastException();
            }
            if (unitPart.Length == 0)
            {
                return returnValue;
            }

            var returnValueDigit = unitPart switch
            {
                "T" => T,
                "G" => GB,
                "M" => MB,
                _ => 0,
            };
            returnValue *= returnValueDigit;
            return returnValue;
        }
    }
}
