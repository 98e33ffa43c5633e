/*
 * Limits typed input in a TextBox by the number of bytes its text takes in a chosen encoding, not
 * by its character count. Setting MaxByteLength subscribes a PreviewTextInput handler. Setting
 * EncodeModel stores the matching Encoding on the TextBox through the private ActiveCode attached
 * value. On each text input the handler weighs the bytes of the current text, the selection it
 * will replace and the new text, and it cancels the input when the total would pass the limit.
 * Both values are read at input time, so they can be set in either order.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WindowsPartitionManager.Behaviors
{
    public class MaxByteAttachedProperty : DependencyObject
    {
        #region Private Function

        /// <summary>
        /// Preview TextInput event.
        /// If Text length exceed the maximum limit, key in won't apply.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private static void OnMaxByteLengthChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            if (!(e is TextBox textBox))
            {
                return;
            }

            // The handler is removed before it is added, so every change leaves exactly one.
            textBox.PreviewTextInput -= OnPreviewTextInput;
            textBox.PreviewTextInput += OnPreviewTextInput;
        }


        private static void OnPreviewTextInput(object s, TextCompositionEventArgs e)
        {
            if (!(s is TextBox textBox))
            {
                return;
            }

            //判断当前字符数量是否能放的下。
            if (!CanInsert(e.Text, textBox))
            {
                // Marking the event handled stops the TextBox from inserting the composed text.
                e.Handled = true;
            }
        }


        /// <summary>
        /// Runs only when EncodeModel changes from its current value. While it stays at the UTF8
        /// default, ActiveCode keeps its own UTF8 default, so the two agree.
        /// </summary>
        private static void OnEncodeModelChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            if (!(e is TextBox textBox))
            {
                return;
            }

            UpdateActiveCode(textBox, (Encode)o.NewValue);
        }


        /// <summary>
        /// 获取当前TextBox中可输入的剩余字节数
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private static int GetAvailableCharacterCount(TextBox textBox)
        {
            // Returns the limit minus the bytes of the whole current text. This is negative when
            // the text is already over the limit, for example when Text was assigned in code,
            // which raises no PreviewTextInput.
            Encoding encoding = GetActiveCode(textBox);

            string currentText = textBox.Text ?? "";
            int bytes = encoding.GetBytes(currentText).Length;

            return GetMaxByteLength(textBox) - bytes;
        }


        private static void UpdateActiveCode(DependencyObject e, Encode o)
        {
            Encoding encoding;
            switch (o)
            {
                case Encode.ASCII:
                    encoding = Encoding.ASCII;
                    break;
                case Encode.UTF8:
                    encoding = Encoding.UTF8;
                    break;
                case Encode.UTF32:
                    encoding = Encoding.UTF32;
                    break;
                case Encode.UTF7:
                    encoding = Encoding.UTF7;
                    break;
                case Encode.BigEndianUnicode:
                    encoding = Encoding.BigEndianUnicode;
                    break;
                case Encode.Unicode:
                    encoding = Encoding.Unicode;
                    break;
                // Encode.Default and any value outside the enum fall back to Encoding.Default.
                default:
                    encoding = Encoding.Default;
                    break;
            }

            SetActiveCode(e, encoding);
        }


        /// <summary>
        /// Selected text counts back in because typing replaces it. Example: limit 10, UTF8, text
        /// "abcdefgh" (8 bytes, 2 available), selection "ab" (2 bytes), input "中" (3 bytes): 2 + 2
        /// - 3 = 1, so the input is allowed. With nothing selected, 0 + 2 - 3 = -1, and the input
        /// is blocked.
        /// </summary>
        private static bool CanInsert(string e, DependencyObject o)
        {
            if (!(o is TextBox textBox))
            {
                return true;
            }

            Encoding encoding = GetActiveCode(textBox);
            int selectedBytes = encoding.GetByteCount(textBox.SelectedText ?? "");
            int inputBytes = encoding.GetByteCount(e ?? "");

            return selectedBytes + GetAvailableCharacterCount(textBox) - inputBytes >= 0;
        }


        private static readonly DependencyProperty CachedTextProperty
            = DependencyProperty.Register(
                nameof(ActiveCodeProperty)
                , typeof(string)
                , typeof(MaxByteAttachedProperty)
                , new PropertyMetadata("")
            );


        private static string GetCachedText(DependencyObject e)
        {
            var m = e.GetValue(CachedTextProperty);
            return (string)m;
        }


        private static void SetCachedText(DependencyObject e, string o)
        {
            e.SetValue(CachedTextProperty, o);
        }

        #endregion


        #region Public Fuction

        #region GetMaxByteLength->int | SetMaxByteLength(int)
        /// <summary>
        /// No default is given, so the limit is 0 until set. The input handler is attached only
        /// when this value changes, so a TextBox that never sets it is not limited.
        /// </summary>
        public static readonly DependencyProperty MaxByteLengthProperty =
            DependencyProperty.RegisterAttached(
                "MaxByteLength",
                typeof(int),
                typeof(MaxByteAttachedProperty),
                new PropertyMetadata(OnMaxByteLengthChanged)
            );

        /// <summary>
        /// Get attached property of <length>
        /// </summary>
        /// <param name="obj">A Control like TextBox, ComboBox etc. which has TextProperty</param>
        /// <returns></returns>
        public static int GetMaxByteLength(DependencyObject obj)
            => (int)obj.GetValue(MaxByteLengthProperty);

        /// <summary>
        /// Set attached property <MaxByteLength>
        /// </summary>
        /// <param name="obj">A Control like TextBox, ComboBox etc. which has TextProperty</param>
        public static void SetMaxByteLength(DependencyObject obj, int value)
            => obj.SetValue(MaxByteLengthProperty, value);
        #endregion

        #region GetEncodeName -> UTF8, Unicode, Asci | SetEncodeModel(UTf8)
        /// <summary>
        /// Public choice of encoding; its change callback turns the enum into an Encoding and
        /// stores that in ActiveCode.
        /// </summary>
        public static readonly DependencyProperty EncodeModelProperty =
            DependencyProperty.RegisterAttached(
                "EncodeModel",
                typeof(Encode),
                typeof(MaxByteAttachedProperty),
                new PropertyMetadata(Encode.UTF8, OnEncodeModelChanged)
            );

        public static Encode GetEncodeModel(DependencyObject obj)
            => (Encode)obj.GetValue(EncodeModelProperty);

        public static void SetEncodeModel(DependencyObject obj, Encode value)
            => obj.SetValue(EncodeModelProperty, value);

        #endregion

        #region GetActiveCode->Encoding | SetActiveCode()
        /// <summary>
        /// Holds the Encoding used for byte counting on each TextBox; it is written only through
        /// UpdateActiveCode.
        /// </summary>
        private static readonly DependencyProperty ActiveCodeProperty=
            DependencyProperty.RegisterAttached(
                "ActiveCode",
                typeof(Encoding),
                typeof(MaxByteAttachedProperty),
                new PropertyMetadata(Encoding.UTF8)
            );

        private static Encoding GetActiveCode(DependencyObject e)
        {
            return (Encoding)e.GetValue(ActiveCodeProperty);
        }

        private static void SetActiveCode(DependencyObject e, Encoding o)
        {
            e.SetValue(ActiveCodeProperty, o);
        }

        #endregion


        /// <summary>
        /// Default maps to Encoding.Default, and each other member maps to the Encoding property of
        /// the same name.
        /// </summary>
        public enum Encode
        {
            Default
            , ASCII
            , UTF8
            , UTF32
            , UTF7
            , BigEndianUnicode
            , Unicode
        }

        #endregion
    }
}
