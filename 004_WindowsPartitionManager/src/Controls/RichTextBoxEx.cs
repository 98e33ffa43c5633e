/*
 * A rich text box that ignores some typed input and restricts editing keys at the end of the
 * document. It keeps a dependency property saying whether the document holds any non-whitespace
 * text. Its own paste path inserts plain text only, within MaxTextLength. The constructor
 * registers the paste handler, which calls HandleUserPasteText and then always cancels the default
 * paste.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace WindowsPartitionManager.Controls
{
    public class RichTextBoxEx : RichTextBox
    {
        private bool _contentLoaded;

        #region 属性

        public static readonly DependencyProperty IsHasTextProperty;
        public static readonly DependencyProperty HasTextProperty;
        public static readonly DependencyProperty MaxTextLengthProperty;

        public bool IsHasText {
            get {
                // Recomputed from the document on each read, so whitespace-only content such as "
                // " reads as false.
                return new TextRange(Document.ContentStart, Document.ContentEnd).Text.Trim().Length > 0;
            }
            set
            {

            }
        }

        /// <summary>
        /// 最多可输入字符数量，设为0或负数表示没有限制，默认值0
        /// </summary>
        public int MaxTextLength { get; set; } = 0;
        #endregion

        #region 构造
        static RichTextBoxEx() {
            IsHasTextProperty = DependencyProperty.Register("IsHasText", typeof(bool), typeof(RichTextBoxEx), new PropertyMetadata(false));
            // Both fields hold the same registered property, so writing HasTextProperty updates
            // the "IsHasText" value.
            HasTextProperty = IsHasTextProperty;
            MaxTextLengthProperty = DependencyProperty.Register("MaxTextLength", typeof(int), typeof(RichTextBoxEx), new PropertyMetadata(0));
        }

        public RichTextBoxEx()
        {
            DataObject.AddPastingHandler(this, This_PasteEvent);
        }
        #endregion

        #region 事件覆写
        protected override void OnPreviewTextInput(TextCompositionEventArgs e) {
            // Empty input, or input whose SystemText is "·", returns here and skips the base
            // handling.
            if (string.IsNullOrEmpty(e.Text) || e.SystemText == "·")
            {
                return;
            }

            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            // An offset of 1 from ContentEnd puts the caret at the last position, where these keys
            // are marked handled and the base never sees them.
            if (CaretPosition.GetOffsetToPosition(Document.ContentEnd) == 1 && 
                (e.Key == Key.Enter || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Home || e.Key == Key.End || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right)) {
                e.Handled = true;
                return;
            }

            // Collapses any selection to the caret before the base handles the key.
            Selection.Select(CaretPosition, CaretPosition);

            base.OnPreviewKeyDown(e);
        }
        protected override void OnTextChanged(TextChangedEventArgs e) {
            IsHasText = new TextRange(Document.ContentStart, Document.ContentEnd).Text.Trim().Length > 0;
            // Pushes the freshly computed flag into the dependency property so bindings and
            // triggers see it.
            SetValue(HasTextProperty, IsHasText);

            if (!IsHasText) {
                SetValue(HasTextProperty, false);
                // When empty, the first paragraph gets line height 5 and no margin.
                Paragraph paragraph = Document.Blocks.FirstBlock as Paragraph;
                if (paragraph != null) {
                    paragraph.LineHeight = 5; // 调整行距
                    paragraph.Margin = new Thickness(0);
                }
            }

            base.OnTextChanged(e);
        }
        #endregion

        #region 功能函数

        /// <summary>
        /// 检测文本框是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsRichTextBoxEmpty() {
            TextRange textRange = new TextRange(Document.ContentStart, Document.ContentEnd);
            return textRange.Text.Trim().Length <= 0 ? true : false;
        }
        #endregion

        #region 私有事件

        #region 粘贴处理事件
        private void This_PasteEvent(object sender, DataObjectPastingEventArgs e) {
            if (HandleUserPasteText(e.SourceDataObject.GetData(DataFormats.UnicodeText) as string)) {
                ;
            }

            // The default paste is cancelled whatever happens, so formatted content is never
            // pasted and non-text data inserts nothing.
            e.CancelCommand();
            e.Handled = true;
        }

        #region 子函数
        #region 处理用户粘贴
        bool HandleUserPasteText(string input) {
            if (string.IsNullOrEmpty(input)) return true;

            // Caret offset in document symbols, used to put the caret back after inserting.
            int curCol = Document.ContentStart.GetOffsetToPosition(CaretPosition);
            int contentLength = new TextRange(Document.ContentStart, Document.ContentEnd).Text.Length;

            // With MaxTextLength 10, content length 7 and input length 4, the total 11 exceeds 10
            // and nothing is inserted.
            if (MaxTextLength > 0 && (MaxTextLength <= contentLength || contentLength + input.Length > MaxTextLength)) return true;

            this.CaretPosition.InsertTextInRun(input);
            // Moves the caret past the inserted text, e.g. offset 5 plus "abc" gives 8.
            this.CaretPosition = this.CaretPosition.DocumentStart.GetPositionAtOffset(curCol + input.Length);
            this.Focus();

            return true;
        }
        #endregion
        #endregion
        #endregion

        #endregion
    }
}
