/*
 * Fills the inherited FormattedText from LanguageManager by ResourceKey and looks the text up
 * again on each LanguageChanged event. The constructor subscribes, Unloaded removes the
 * subscription and Loaded restores it, removing before adding so at most one subscription exists.
 */
using System;
using System.Windows;
using TS.Language;

namespace WindowsPartitionManager.Controls.FormatterText
{
    /// <summary>
    /// 支持多语言的格式化文本控件
    /// </summary>
    public class LocalizedFormattedTextBlock : FormattedTextBlock
    {
        // 依赖属性：语言资源键
        public static readonly DependencyProperty ResourceKeyProperty = DependencyProperty.Register(
            nameof(ResourceKey), typeof(string), typeof(LocalizedFormattedTextBlock),
            new PropertyMetadata(null, OnResourceKeyChanged));

        /// <summary>
        /// Kept as one delegate instance so every subscribe and unsubscribe refers to the same
        /// handler.
        /// </summary>
        private EventHandler<LanguageChangedEventArgs> languageChangedHandler;

        /// <summary>
        /// 语言资源键
        /// </summary>
        public string ResourceKey
        {
            get => (string)GetValue(ResourceKeyProperty);
            set => SetValue(ResourceKeyProperty, value);
        }

        public LocalizedFormattedTextBlock()
        {
            // 订阅语言变化事件
            languageChangedHandler = OnLanguageChanged;
            LanguageManager.Instance.LanguageChanged += languageChangedHandler;
            Unloaded += OnUnloaded;
            Loaded += OnLoaded;
        }

        /// <summary>
        /// 控件加载时重新订阅
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // On the first load this removes the constructor's subscription before adding it back,
            // so the handler is not registered twice.
            LanguageManager.Instance.LanguageChanged -= languageChangedHandler;
            LanguageManager.Instance.LanguageChanged += languageChangedHandler;
            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
            // Reloads the text because the language may have changed while the control was
            // unloaded and not listening.
            if (!string.IsNullOrEmpty(ResourceKey))
            {
                UpdateTextFromLanguage(ResourceKey);
            }
        }

        /// <summary>
        /// 语言资源键变化回调
        /// </summary>
        private static void OnResourceKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LocalizedFormattedTextBlock control)
            {
                control.UpdateTextFromLanguage(e.NewValue as string);
            }
        }

        /// <summary>
        /// 从语言资源更新文本
        /// </summary>
        private void UpdateTextFromLanguage(string resourceKey)
        {
            // A null or empty key clears the text; a null lookup result also becomes empty text.
            if (string.IsNullOrEmpty(resourceKey))
            {
                FormattedText = string.Empty;
                return;
            }

            // 获取当前语言的文本
            var text = LanguageManager.Instance.GetString(resourceKey);
            // When the value differs, assigning FormattedText fires the base change callback,
            // which re-parses and renders.
            FormattedText = text ?? string.Empty;
        }

        /// <summary>
        /// 语言变化事件处理
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            // 语言改变时重新加载文本
            if (!string.IsNullOrEmpty(ResourceKey))
            {
                // Unlike UpdateTextFromLanguage, an empty key here leaves the current text
                // untouched.
                UpdateTextFromLanguage(ResourceKey);
            }
        }

        /// <summary>
        /// 控件卸载时取消订阅
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // A control that is loaded again subscribes once more in OnLoaded.
            LanguageManager.Instance.LanguageChanged -= languageChangedHandler;
            Unloaded -= OnUnloaded;
        }
    }
}
