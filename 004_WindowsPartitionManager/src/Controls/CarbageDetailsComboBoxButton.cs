/*
 * A Button whose template hosts a ComboBox part named "mainCombobox". When the template applies,
 * the ComboBox's SelectedIndex is two-way bound to the button's ComboBoxSelectIndex dependency
 * property. A selection made in the list then flows out to bindings on the button, and values set
 * on the button flow into the list. The static constructor registers the dependency properties and
 * a bubbling routed event before any instance exists.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace WindowsPartitionManager.Controls
{
    public class CarbageDetailsComboBoxButton : Button
    {
        /// <summary>
        /// Registered with the Bubble strategy, so it travels up the element tree from this button;
        /// handlers attach through the ComboBoxMouseDown CLR event.
        /// </summary>
        public static readonly RoutedEvent ComboBoxMouseDownEvent;
        /// <summary>
        /// Defaults to 2 and binds two-way by default, so a plain XAML binding on this property
        /// also writes changes back to its source.
        /// </summary>
        public static readonly DependencyProperty ComboBoxSelectIndexProperty;
        public static readonly DependencyProperty IsNeedTriggerNotificationProperty;
        public static readonly DependencyProperty ComboBoxItemsSoureProperty;

        /// <summary>
        /// Assigned only when the template contains the named part; it stays null otherwise.
        /// </summary>
        private ComboBox mainComboBox;
        private int combboxIndexBackup;
        private bool bIsFirstLoad;
        private bool bIsComboBoxChildLoad;

        public event RoutedEventHandler ComboBoxMouseDown
        {
            // Going through AddHandler and RemoveHandler lets the event take part in WPF routing
            // instead of using a plain delegate field.
            add => AddHandler(ComboBoxMouseDownEvent, value);
            remove => RemoveHandler(ComboBoxMouseDownEvent, value);
        }

        public int ComboBoxSelectIndex
        {
            get => (int)GetValue(ComboBoxSelectIndexProperty);
            set => SetValue(ComboBoxSelectIndexProperty, value);
        }

        private static void OnComboBoxSelectIndexPropertyChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
        }

        public bool IsNeedTriggerNotification
        {
            get => true;
            set { }
        }

        public IEnumerable ComboBoxItemsSoure
        {
            get => (IEnumerable)GetValue(ComboBoxItemsSoureProperty); 
            set { SetValue(ComboBoxItemsSoureProperty, value); }
        }

        static CarbageDetailsComboBoxButton()
        {
            //重写依赖,用于ComboBox的Selection回传数据
            ComboBoxSelectIndexProperty = DependencyProperty.Register(
                "ComboBoxSelectIndex",
                typeof(int),
                typeof(CarbageDetailsComboBoxButton),
                new FrameworkPropertyMetadata(2, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnComboBoxSelectIndexPropertyChanged));

            //用于设定后续点击场景,便于做刷新
            IsNeedTriggerNotificationProperty = DependencyProperty.Register("IsNeedTriggerNotification", typeof(bool), typeof(CarbageDetailsComboBoxButton), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            //用于dll中的Combobox外部源赋值
            ComboBoxItemsSoureProperty = DependencyProperty.Register("ComboBoxItemsSoure", typeof(IEnumerable), typeof(CarbageDetailsComboBoxButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            //为Combobox添加一个事件传播消息
            ComboBoxMouseDownEvent = EventManager.RegisterRoutedEvent("ComboBoxMouseDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CarbageDetailsComboBoxButton));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If the template has no part with this name, the method returns before any binding or
            // handler is set.
            var item = GetTemplateChild("mainCombobox");
            if (item == null)
            {
                return;
            }
            // The direct cast throws InvalidCastException if the named part is not a ComboBox.
            mainComboBox = (ComboBox)item;
            // With Source set to this button, picking the fourth item sets ComboBoxSelectIndex to
            // 3, and the default of 2 asks the list to select its third item.
            mainComboBox.SetBinding(Selector.SelectedIndexProperty,
                new Binding
                {
                    Path = new PropertyPath("ComboBoxSelectIndex"),
                    Mode = BindingMode.TwoWay,
                    Source = this
                });
            mainComboBox.SelectionChanged += OnMainComboBoxSelectionChanged;

            bIsComboBoxChildLoad = false;
            bIsFirstLoad = true;
        }

        private void OnMainComboBoxSelectionChanged(object e, SelectionChangedEventArgs o)
        {
            // Falls back to -1, the Selector value for no selection, when there is no ComboBox.
            var newValue = null != mainComboBox ? mainComboBox.SelectedIndex : -1;
            if (null == mainComboBox)
            {
                combboxIndexBackup = newValue;
                return;
            }
        }
    }
}
