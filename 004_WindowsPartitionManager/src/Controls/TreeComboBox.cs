/*
 * A ComboBox whose drop-down shows its items in a TreeView from the template. Once the control is
 * loaded, the tree takes the combo's Items as its source, and picking a tree node copies the
 * node's header into Text and the node itself into SelectedItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Controls
{
    public class TreeComboBox : ComboBox
    {
        public static readonly DependencyProperty OnlyLeafSelectableProperty = DependencyProperty.Register(nameof(OnlyLeafSelectable), typeof(bool), typeof(TreeComboBox), new PropertyMetadata(true));

        public bool OnlyLeafSelectable { get => (bool)GetValue(OnlyLeafSelectableProperty); set => SetValue(OnlyLeafSelectableProperty, value); }

        /// <summary>
        /// The default style keyed by this type must supply the PART_TreeView element; without it,
        /// no tree selection is wired up.
        /// </summary>
        static TreeComboBox() => DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeComboBox), new FrameworkPropertyMetadata(typeof(TreeComboBox)));

        TreeView _TreeView;

        public override void OnApplyTemplate()
        {
            Loaded += (s, a) =>
            {
                _TreeView = GetTemplateChild("PART_TreeView") as TreeView;

                // The first item must be a FrameworkElement, because its DataContext is read
                // through a cast; an empty item list skips the wiring.
                if (_TreeView != null && (a.OriginalSource as TreeComboBox)?.Items.Count > 0)
                {
                    switch (((FrameworkElement)(a.OriginalSource as TreeComboBox)?.Items[0]).DataContext)
                    {
                        case Models.Volume _: _TreeView.ItemsSource = (a.OriginalSource as TreeComboBox)?.Items; break;
                        default: _TreeView.ItemsSource = (a.OriginalSource as TreeComboBox)?.Items; break;
                    }
                    _TreeView.SelectedItemChanged += ComboBox_SelectionChanged;
                }
            };
        }

        private void ComboBox_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_TreeView != null && _TreeView.SelectedItem != null)
            {
                // Tree selections are expected to be TreeViewItem instances, and the header's
                // string form becomes the combo's Text.
                Text = ((TreeViewItem)_TreeView.SelectedItem).Header.ToString();

                SelectedItem = _TreeView.SelectedItem;
            }
        }
    }
}
