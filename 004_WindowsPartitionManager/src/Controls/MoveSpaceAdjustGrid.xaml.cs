using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// 可调大小网格
    /// </summary>
    public partial class MoveSpaceAdjustGrid : Grid
    {
        // Using a DependencyProperty as the backing store for GridSplitterStyle.  This enables animation, styling, binding, etc...
        /// <summary>
        /// GridSplitter样式
        /// </summary>
        public static readonly DependencyProperty GridSplitterStyleProperty =
            DependencyProperty.Register("GridSplitterStyle", typeof(Style), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(null));


        // Using a DependencyProperty as the backing store for ItemContainerStyle.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 项样式
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(null));


        // Using a DependencyProperty as the backing store for ItemTemplate.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 项目模板
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(ControlTemplate), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(null));


        // Using a DependencyProperty as the backing store for ItemsSource.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 项目集合源
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(null, OnItemsSourcesChanged));


        // Using a DependencyProperty as the backing store for SelectedItem.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 选中项
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for ItemMinWidth.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 项最小宽度
        /// </summary>
        public static readonly DependencyProperty ItemMinWidthProperty = DependencyProperty.Register("ItemMinWidth", typeof(double), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(50.0));

        // Using a DependencyProperty as the backing store for TotalSize.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 实际总大小（GB）
        /// </summary>
        public static readonly DependencyProperty ActualTotalSizeProperty = DependencyProperty.Register("ActualTotalSize", typeof(double), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(0.0));

        // Using a DependencyProperty as the backing store for ActualTotalWidth.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 实际总宽度
        /// </summary>
        public static readonly DependencyProperty ActualTotalWidthProperty = DependencyProperty.Register("ActualTotalWidth", typeof(double), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(0.0));

        // Using a DependencyProperty as the backing store for SelectedItemSize.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 选中项大小
        /// </summary>
        public static readonly DependencyProperty SelectedItemSizeProperty =
            DependencyProperty.Register("SelectedItemSize", typeof(double), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(0.0, OnSelectedItemSizeChanged));

        // Using a DependencyProperty as the backing store for SelectedItemMinSize.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 选中项最小值
        /// </summary>
        public static readonly DependencyProperty SelectedItemMinSizeProperty = DependencyProperty.Register("SelectedItemMinSize", typeof(double), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(0.0));

        // Using a DependencyProperty as the backing store for SelectedItemMaxSize.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 选中项最大值
        /// </summary>
        public static readonly DependencyProperty SelectedItemMaxSizeProperty = DependencyProperty.Register("SelectedItemMaxSize", typeof(double), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(0.0));


        // Using a DependencyProperty as the backing store for SelectedItemElement.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 选中项的UI元素
        /// </summary>
        public static readonly DependencyProperty SelectedItemElementProperty =
            DependencyProperty.Register("SelectedItemElement", typeof(MoveSpaceAdjustGridItem), typeof(MoveSpaceAdjustGrid), new PropertyMetadata(null));

        // Using a RoutedEvent as the backing store for SelectionChanged.  This enables animation, styling, binding, etc...
        /// <summary>
        /// 选中项改变事件
        /// </summary>
        public static readonly RoutedEvent SelectionChangedEvent =
            EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(MoveSpaceAdjustGrid));

        /// <summary>
        /// Not read or written by anything in this class.
        /// </summary>
        private bool _isInitialized;


        #region 属性

        /// <summary>
        /// GridSplitter样式
        /// </summary>
        public Style GridSplitterStyle
        {
            get { return (Style)GetValue(GridSplitterStyleProperty); }
            set { SetValue(GridSplitterStyleProperty, value); }
        }



        /// <summary>
        /// 项样式
        /// </summary>
        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }


        /// <summary>
        /// 项目样式
        /// </summary>
        public ControlTemplate ItemTemplate
        {
            get { return (ControlTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }


        /// <summary>
        /// 项目集合源
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }


        /// <summary>
        /// 选中项
        /// </summary>
        public object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// 项最小宽度
        /// </summary>
        public double ItemMinWidth
        {
            get { return (double)GetValue(ItemMinWidthProperty); }
            set { SetValue(ItemMinWidthProperty, value); }
        }


        /// <summary>
        /// 实际总大小（GB）
        /// </summary>
        public double ActualTotalSize
        {
            get { return (double)GetValue(ActualTotalSizeProperty); }
            set { SetValue(ActualTotalSizeProperty, value); }
        }


        /// <summary>
        /// 实际总宽度
        /// </summary>
        public double ActualTotalWidth
        {
            get { return (double)GetValue(ActualTotalWidthProperty); }
            set { SetValue(ActualTotalWidthProperty, value); }
        }

        /// <summary>
        /// 选中项大小
        /// </summary>
        public double SelectedItemSize
        {
            get { return (double)GetValue(SelectedItemSizeProperty); }
            set { SetValue(SelectedItemSizeProperty, value); }
        }


        /// <summary>
        /// 选中项最小值
        /// </summary>
        public double SelectedItemMinSize
        {
            get { return (double)GetValue(SelectedItemMinSizeProperty); }
            set { SetValue(SelectedItemMinSizeProperty, value); }
        }


        /// <summary>
        /// 选中项最大值
        /// </summary>
        public double SelectedItemMaxSize
        {
            get { return (double)GetValue(SelectedItemMaxSizeProperty); }
            set { SetValue(SelectedItemMaxSizeProperty, value); }
        }


        /// <summary>
        /// 选中项的UI元素
        /// </summary>
        public MoveSpaceAdjustGridItem SelectedItemElement
        {
            get { return (MoveSpaceAdjustGridItem)GetValue(SelectedItemElementProperty); }
            set { SetValue(SelectedItemElementProperty, value); }
        }

        #endregion





        #region 事件
        /// <summary>
        /// 选中项改变事件
        /// </summary>
        public event RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }
        #endregion



        #region 回调事件
        private static void OnItemsSourcesChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            // A new source rebuilds the whole grid.
            if (e is MoveSpaceAdjustGrid grid) grid.RefreshUi();
        }

        private static void OnSelectedItemSizeChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
            // Setting SelectedItemSize from outside resizes the selected element through
            // RefreshSelectionSize.
            if (e is MoveSpaceAdjustGrid grid) grid.RefreshSelectionSize();
        }
        #endregion
    }

    public partial class MoveSpaceAdjustGrid
    {
        public MoveSpaceAdjustGrid()
        {
            // The first build waits for Loaded so that widths can be measured; RefreshUi also runs
            // earlier if ItemsSource is set before that.
            Loaded += MoveSpaceAdjustGrid_OnLoaded;
            InitializeComponent();
        }

        #region 事件处理程序
        private void MoveSpaceAdjustGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // 初始化视图
            RefreshUi();
        }

        /// <summary>
        /// Margin changes only refresh internal values; columns are not rebuilt.
        /// </summary>
        private void ITEM_MARGIN_CHANGED(object e, RoutedEventArgs o)
        {
            // 刷新内部属性
            RefreshIl();
        }


        private void COLUMN_DELTA_CHANGED(object e, DragDeltaEventArgs o)
        {
            // The splitter's column index is mapped to the index of the item before it, and only
            // that item is resized here.
            int actualModifyIndex = GetPreviousItemIndex(GetIndexByGridSplitter(e as DependencyObject));

            // 只修改左侧滑块的绑定宽度
            MoveSpaceAdjustGridItem previousItem = FindVisualChild<MoveSpaceAdjustGridItem>(actualModifyIndex);
            // No element at that index means there is nothing to resize.
            if (previousItem is null) return;
            // 刷新大小
            previousItem.RefreshSize();
        }
        #endregion
    }

    public partial class MoveSpaceAdjustGrid
    {
        private void RefreshUi()
        {
            // 清空现有视图
            Children.Clear();
            ColumnDefinitions.Clear();

            // 如果项目所绑定的数据集合是空的话，直接结束操作
            if (ItemsSource is null) return;

            // 计算可分配的总大小（GB）
            double totalSizeValue = GetTotalSize();
            // i counts kept partitions, not source entries, so it matches the column index used by
            // AddColumn and AddItem; i % 2 alternates the flag passed to AddColumn.
            int i = 0;
            foreach (object item in ItemsSource)
            {
                // 只添加项目集合源里有的可用空间（GB）大于0的项目，以过滤掉包含TickBar的项目（反正这个是个列表，多加几个删就行）
                if (!(item is PartitionInfo { Usable_Size: > 0 } partition)) continue;

                // 计算项目的宽度（完全等比例缩放）
                double width = CalculateItemWidth(partition, totalSizeValue);
                // 添加一列
                AddColumn(width, i % 2 == 0);
                // 添加一项
                AddItem(partition, i, width);
                i++;
            }

            // 如果没有添加任何项目的话，直接结束操作
            if (Children.Count <= 0) return;
            // 刷新布局
            UpdateLayout();
            // 刷新内部属性
            RefreshIl();
            // 将宽度信息同步到实际信息（GB）
            RefreshActualSize();
            // 刷新选中项的信息
            RefreshSelectionSize();
        }

        private void RefreshActualSize()
        {
            int i = 0;
            // 获取总共的可用空间（GB）
            double totalSize = GetTotalSize();
            // 单位GB的宽度（实际宽度 = 实际大小 * 单位大小对应的宽度）
            double actualWidthPerGb = ActualTotalWidth / totalSize;
            // lastIndex uses the same Usable_Size > 0 filter as the loop below, so it marks the
            // last kept partition; if the two filters differed, the last-item flag would land on
            // the wrong partition.
            int lastIndex = ItemsSource.OfType<PartitionInfo>().Count(x => x.Usable_Size > 0) - 1;
            foreach (object item in ItemsSource)
            {
                // 过滤掉不是项目和无可用空间的分区的项目
                if (!(item is PartitionInfo { Usable_Size: > 0 } p)) continue;
                // 计算项目的实际大小
                p.Width = ComputeActualSize(p, actualWidthPerGb, i == lastIndex);
                // 使用项目对应的标识符查找UI元素
                var e = FindVisualChild<MoveSpaceAdjustGridItem>(-1, (Guid?)p.Id);
                // 刷新大小
                e?.RefreshSize();
                i++;
            }

            // 刷新选中项的大小信息
            RefreshSelectionSize();
        }
    }

    public partial class MoveSpaceAdjustGrid
    {
        private void MoveSpaceAdjustGrid_OnSelected(object sender, RoutedEventArgs e)
        {
            // 重设选中项
            RefreshSelectedItem();
            // Raised after RefreshSelectedItem so handlers see the updated selection properties.
            RaiseEvent(new RoutedEventArgs(SelectionChangedEvent));
        }

        private void RefreshSelectedItem()
        {
            int i = 0;
            // Walks visual children by index until lookup fails, so it stops at the first missing
            // index.
            while (true)
            {
                // 获取项目的实际索引
                if (FindVisualChild<MoveSpaceAdjustGridItem>(i) is { } item)
                {
                    // 添加选中样式的标示符
                    item.Tag = item.IsChecked = item.DataContext is PartitionInfo p && p == SelectedItem;
                    if ((bool)item.Tag)
                    {
                        // 选中项大小显示为对应项的实际大小
                        item.InvokeUiThread(
                            () =>
                            {
                                SelectedItemElement = item;
                                SelectedItemMinSize = item.VolumeMin;
                                SelectedItemMaxSize = item.VolumeMax;
                                SelectedItemSize = item.Volume;
                            }
                        );
                    }

                    i++;
                }
                else
                {
                    break;
                }
            }
        }
    }

    public partial class MoveSpaceAdjustGrid
    {
        private void child_DragDelta(object e, DragDeltaEventArgs o)
        {
            // 获取滑块所在的列的索引
            int index = GetIndexByGridSplitter(e as DependencyObject);
            // 获取索引列上一列的UI
            var previousItem = FindVisualChild<MoveSpaceAdjustGridItem>(index);
            // Looks for the item whose PreviousIndex is this splitter's index, passing the drag's
            // horizontal change as the offset argument.
            var targetItem = FindVisualChild<MoveSpaceAdjustGridItem, bool, double>(
                (item, offsetX) => item.PreviousIndex == index, true, o.HorizontalChange);
            // Without a matching item the drag changes nothing.
            if (targetItem.Key is null) return;
            // 刷新大小
            UpdateLayout();
            targetItem.Key.RefreshSize();
            RefreshActualSize();
            // The item before the splitter is refreshed last, after the actual sizes have been
            // recomputed.
            previousItem?.RefreshSize();
        }
    }
}
