/*
 * A ListBox that loads its XAML in the constructor and exposes an ItemMinWidth dependency
 * property, which styles and bindings can set per instance.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using WindowsPartitionManager.Controls;
using XamlAnimatedGif;

namespace WindowsPartitionManager.Controls
{
    [TemplatePart(Name = "PART_root", Type = typeof(Grid))]
    public partial class MigrateFailDataListBox : ListBox
    {
        /// <summary>
        /// Registered with a default of 376 device-independent pixels, so each instance reads 376
        /// until a local value, style or binding sets it.
        /// </summary>
        public static readonly DependencyProperty ItemMinWidthProperty =
            DependencyProperty.Register("ItemMinWidth", typeof(double),
            typeof(MigrateFailDataListBox), new PropertyMetadata(376d));

        /// <summary>
        /// Keep this wrapper free of extra logic, because XAML and bindings call GetValue and
        /// SetValue directly and bypass it.
        /// </summary>
        public double ItemMinWidth
        {
            get { return (double)GetValue(ItemMinWidthProperty); }
            set { SetValue(ItemMinWidthProperty, value); }
        } 

        public MigrateFailDataListBox()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            
        }

        private void Root_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
        }

        private void UpdateItemLayout(Grid root)
        {
        }
    }
}
