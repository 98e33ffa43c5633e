/*
 * A WPF Grid that lays out partitions as checkable SpaceAdjustGridItem children, one per column,
 * and lets the user resize the checked one with splitters. RefreshView does the central work: it
 * finds the first checked child, turns each PartitionInfo Total_size into a column width in
 * proportion to ActualTotalSize, and derives the selected size and its lower and upper limits. The
 * drag-delta handlers only change SelectedItemSize, whose change callback resizes the selected
 * column in place. A rejected drag step, a finished drag, a size change or an item selection
 * change falls back to a full RefreshView. Throughout, a child's index in Children is used as its
 * column index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// Children and ColumnDefinitions are indexed together, so the child at index i is sized
    /// through column i and children are expected in the same order as their columns.
    /// </summary>
    public class SpaceAdjustGrid : Grid
    {
        #region 自定义属性

        /// <summary>
        /// 图形元素的模板
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            nameof(ItemTemplate), typeof(ControlTemplate), typeof(SpaceAdjustGrid), new PropertyMetadata(null));

        /// <summary>
        /// 图形元素模板的属性
        /// </summary>
        public ControlTemplate ItemTemplate
        {
            get => (ControlTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// 分割条的样式
        /// </summary>
        public static readonly DependencyProperty GridSplitterStyleProperty = DependencyProperty.Register(
            nameof(GridSplitterStyle), typeof(Style), typeof(SpaceAdjustGrid), new PropertyMetadata(null));

        /// <summary>
        /// 分割条样式的属性
        /// </summary>
        public Style GridSplitterStyle
        {
            get => (Style)GetValue(GridSplitterStyleProperty);
            set => SetValue(GridSplitterStyleProperty, value);
        }

        /// <summary>
        /// 图形元素容器的样式
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty = DependencyProperty.Register(
            nameof(ItemContainerStyle), typeof(Style), typeof(SpaceAdjustGrid), new PropertyMetadata(null));

        /// <summary>
        /// 图形元素容器的属性
        /// </summary>
        public Style ItemContainerStyle
        {
            get => (Style)GetValue(ItemContainerStyleProperty);
            set => SetValue(ItemContainerStyleProperty, value);
        }

        /// <summary>
        /// 图形元素集合
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SpaceAdjustGrid), new PropertyMetadata(null, ItemsSourceProperty_OnPropertyChanged));

        /// <summary>
        /// 图形元素集合的属性
        /// </summary>
        public IEnumerable ItemsSource
        {
            // The change callback only resets Status on the new collection's PartitionInfo items;
            // it does not add or remove children of this grid.
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// 选择的图形元素
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(SpaceAdjustGrid), new PropertyMetadata(null));

        /// <summary>
        /// 选择的图形元素属性
        /// </summary>
        public object SelectedItem
        {
            // Holds the DataContext of the first checked child, or null when no child is checked.
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// 选择的图形元素发生改变时发生
        /// </summary>
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectionChanged), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SpaceAdjustGrid));

        /// <summary>
        /// 选择的图形元素发生改变时发生
        /// </summary>
        public event RoutedEventHandler SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        /// <summary>
        /// 图形元素最小宽度
        /// </summary>
        public static readonly DependencyProperty ItemMinWidthProperty = DependencyProperty.Register(
            nameof(ItemMinWidth), typeof(double), typeof(SpaceAdjustGrid), new PropertyMetadata(50.0));

        /// <summary>
        /// 图形元素最小宽度属性
        /// </summary>
        public double ItemMinWidth
        {
            // Used by both drag handlers as the width that the column beside the selected one must
            // stay above.
            get => (double)GetValue(ItemMinWidthProperty);
            set => SetValue(ItemMinWidthProperty, value);
        }

        /// <summary>
        /// 选择图形元素的当前实际大小
        /// </summary>
        public static readonly DependencyProperty ActualTotalSizeProperty = DependencyProperty.Register(
            nameof(ActualTotalSize), typeof(double), typeof(SpaceAdjustGrid), new PropertyMetadata(0.0));

        /// <summary>
        /// 选择图形元素的当前实际大小属性
        /// </summary>
        public double ActualTotalSize
        {
            // The pixel width that the sum of all Total_size values is mapped onto; RefreshView
            // sets it only while it is 0 or less.
            get => (double)GetValue(ActualTotalSizeProperty);
            set => SetValue(ActualTotalSizeProperty, value);
        }

        /// <summary>
        /// 控件的当前实际宽度，用作ActualWidth的副本
        /// </summary>
        public static readonly DependencyProperty ActualTotalWidthProperty = DependencyProperty.Register(
            nameof(ActualTotalWidth), typeof(double), typeof(SpaceAdjustGrid), new PropertyMetadata(0.0));

        /// <summary>
        /// 控件的当前实际宽度属性
        /// </summary>
        public double ActualTotalWidth
        {
            get => (double)GetValue(ActualTotalWidthProperty);
            set => SetValue(ActualTotalWidthProperty, value);
        }

        /// <summary>
        /// 选择图形元素的当前大小
        /// </summary>
        public static readonly DependencyProperty SelectedItemSizeProperty = DependencyProperty.Register(
            nameof(SelectedItemSize), typeof(double), typeof(SpaceAdjustGrid), new PropertyMetadata(0.0, SelectedItemSizeProperty_OnPropertyChanged));

        /// <summary>
        /// 选择图形元素的当前大小属性
        /// </summary>
        public double SelectedItemSize
        {
            // Setting this runs the change callback, which resizes the selected column at once;
            // the drag handlers change it step by step.
            get => (double)GetValue(SelectedItemSizeProperty);
            set => SetValue(SelectedItemSizeProperty, value);
        }

        /// <summary>
        /// 选择图形元素的最小大小
        /// </summary>
        public static readonly DependencyProperty SelectedItemMinSizeProperty = DependencyProperty.Register(
            nameof(SelectedItemMinSize), typeof(double), typeof(SpaceAdjustGrid), new PropertyMetadata(0.0));

        /// <summary>
        /// 选择图形元素的最小大小属性
        /// </summary>
        public double SelectedItemMinSize
        {
            // The Used_size of the selected partition scaled to pixels; a drag may not shrink the
            // selection to this value or below.
            get => (double)GetValue(SelectedItemMinSizeProperty);
            set => SetValue(SelectedItemMinSizeProperty, value);
        }

        /// <summary>
        /// 选择图形元素的最大大小
        /// </summary>
        public static readonly DependencyProperty SelectedItemMaxSizeProperty = DependencyProperty.Register(
            nameof(SelectedItemMaxSize), typeof(double), typeof(SpaceAdjustGrid), new PropertyMetadata(0.0));

        /// <summary>
        /// 选择图形元素的最大大小属性
        /// </summary>
        public double SelectedItemMaxSize
        {
            // The pixel size that a drag may not reach; RefreshView computes it from free space
            // for simple partitions and from the current size for all others.
            get => (double)GetValue(SelectedItemMaxSizeProperty);
            set => SetValue(SelectedItemMaxSizeProperty, value);
        }

        /// <summary>
        /// 选择的图形元素控件
        /// </summary>
        public static readonly DependencyProperty SelectedItemElementProperty = DependencyProperty.Register(
            nameof(SelectedItemElement), typeof(SpaceAdjustGridItem), typeof(SpaceAdjustGrid), new PropertyMetadata(null));

        /// <summary>
        /// 选择的图形元素控件属性
        /// </summary>
        public SpaceAdjustGridItem SelectedItemElement
        {
            // The first checked child; the SelectedItemSize callback does nothing while this is
            // null.
            get => (SpaceAdjustGridItem)GetValue(SelectedItemElementProperty);
            set => SetValue(SelectedItemElementProperty, value);
        }

        #endregion

        #region 私有成员

        /// <summary>
        /// Read and set only by RefreshView, so the reset of SelectedItemSize happens on the first
        /// refresh alone.
        /// </summary>
        private bool _loadCompleted = false;

        #endregion

        #region 属性修改事件

        /// <summary>
        /// 项目集合属性修改事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ItemsSourceProperty_OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a non-null collection is walked; a null ItemsSource leaves earlier items
            // untouched.
            if (e.NewValue is IEnumerable enumerable)
            {
                foreach (var item in enumerable)
                {
                    if (item is PartitionInfo childPartition)
                    {
                        // Every PartitionInfo in the new collection starts in the Normal status,
                        // whatever status it carried before.
                        childPartition.Status = DataParseStatus.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// 选择图形元素的当前大小属性修改事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void SelectedItemSizeProperty_OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every change of SelectedItemSize, including those made inside RefreshView,
            // which assigns SelectedItemElement before the size so the callback already works on
            // the new selection.
            if (e.NewValue is double value && d is SpaceAdjustGrid element && element.SelectedItemElement != null)
            {
                // The element is lowered first and raised to 32 at the end, so the same 31/32
                // limit as in RefreshView applies.
                if (Canvas.GetZIndex(element.SelectedItemElement) > 31)
                {
                    Canvas.SetZIndex(element.SelectedItemElement, 0);
                }

                // The chained assignment centres both the grid itself and the selected element
                // before the type-specific alignment below.
                element.HorizontalAlignment = element.SelectedItemElement.HorizontalAlignment = HorizontalAlignment.Center;
                element.VerticalAlignment = element.SelectedItemElement.VerticalAlignment = VerticalAlignment.Center;

                if (element.SelectedItemElement.DataContext is PartitionInfo selectedInfo && selectedInfo.Partition_type == PartitionType.Simple)
                {
                    element.SelectedItemElement.HorizontalAlignment = HorizontalAlignment.Left;
                    element.SelectedItemElement.VerticalAlignment = VerticalAlignment.Stretch;

                    // For a simple partition the element may not be narrower than the new size, so
                    // it grows with the column while dragging.
                    element.SelectedItemElement.MinWidth = value;
                }
                else
                {
                    element.SelectedItemElement.MinWidth = 0;
                }

                // The child index doubles as the column index; the range check skips the resize
                // when the element is not a child or has no matching column.
                var column = element.Children.IndexOf(element.SelectedItemElement);
                if (column >= 0 && column < element.ColumnDefinitions.Count)
                {
                    element.ColumnDefinitions[column].Width = new GridLength(value);
                }

                if (element.SelectedItemElement.DataContext is PartitionInfo partitionInfo)
                {
                    if (partitionInfo.Partition_type == PartitionType.Simple)
                    {
                        // A simple partition gets a negative left margin equal to its whole size,
                        // while other partition types keep a zero margin; RefreshView resets this
                        // margin to 0 on its next run.
                        element.SelectedItemElement.Margin = new Thickness(-value, 0, 0, 0);
                    }
                    else
                    {
                        element.SelectedItemElement.Margin = new Thickness(0);
                    }
                }

                Canvas.SetZIndex(element.SelectedItemElement, 32);
            }
        }

        #endregion

        #region 初始化

        /// <summary>
        /// The handler is attached through the type, not an instance, so a selection change on any
        /// item refreshes every SpaceAdjustGrid that has been constructed.
        /// </summary>
        public SpaceAdjustGrid() => SpaceAdjustGridItem.SelectionChanged += SpaceAdjustGridItem_SelectionChanged;

        #endregion

        #region 选择改变时

        /// <summary>
        /// 选择改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpaceAdjustGridItem_SelectionChanged(object sender, RoutedEventArgs e)
        {
            Debug.Write($"From {nameof(SpaceAdjustGridItem.SelectionChanged)}\r\n");
            RefreshView();
        }

        /// <summary>
        /// 正常化<see cref="SpaceAdjustGridItem"/>相关状态
        /// </summary>
        private void RefreshView()
        {
            // The flag makes the reset below run only on the first refresh. It is never
            // cleared.
            if (!_loadCompleted)
            {
                _loadCompleted = true;
                // Clearing the size here runs the change callback only if the value was not
                // already 0.
                SelectedItemSize = 0;
            }

            // Each column contributes ActualWidth / Count, so the sum equals ActualWidth when
            // there is at least one column and 0 when there are none. It is captured on the first
            // refresh that finds a width; later widths scale against it rather than the live
            // width, which follows the dragged columns once the grid is centred.
            if (ActualTotalSize <= 0)
            {
                // Example: three columns and ActualWidth 900 give 300 + 300 + 300 = 900.
                ActualTotalSize = ColumnDefinitions.Sum(x => ActualWidth / ColumnDefinitions.Count);
                ActualTotalWidth = ActualWidth;
            }

            // Sum of Total_size over all children bound to PartitionInfo, used as the denominator
            // of every ratio below; when no child has PartitionInfo no ratio is computed, so the
            // empty sum is never divided by.
            var minSizeTotal = Children.OfType<SpaceAdjustGridItem>()
                .Where(x => x.DataContext is PartitionInfo).Sum(x => (double)((PartitionInfo)x.DataContext).Total_size);

            // Only the first checked child counts; if several are checked, the later ones are
            // treated like unchecked items.
            SelectedItem = Children.OfType<SpaceAdjustGridItem>().FirstOrDefault(x => x.IsChecked == true)?.DataContext;

            SelectedItemElement = Children.OfType<SpaceAdjustGridItem>().FirstOrDefault(x => x.IsChecked == true);

            if (SelectedItemElement?.DataContext is PartitionInfo partitionInfo)
            {
                if (partitionInfo.Partition_type == PartitionType.Simple)
                {
                    // Example: sizes 100 and 300 (sum 400) on 800 pixels give the first partition
                    // 100 / 400 * 800 = 200 pixels.
                    SelectedItemSize = ((PartitionInfo)SelectedItemElement.DataContext).Total_size / minSizeTotal * ActualTotalSize;
                    // With Used_size 40 in the example above, the minimum is 40 / 400 * 800 = 80
                    // pixels.
                    SelectedItemMinSize = partitionInfo.Used_size / minSizeTotal * ActualTotalSize;
                    // A simple partition may grow into all free partitions together: one free
                    // partition of 100 plus its own 100 gives 200 / 400 * 800 = 400 pixels.
                    SelectedItemMaxSize = (Children.OfType<SpaceAdjustGridItem>()
                                              .Where(x => x.DataContext is PartitionInfo info && info.Partition_type == PartitionType.Free)
                                              .Sum(x => ((PartitionInfo)x.DataContext).Total_size) + partitionInfo.Total_size) / minSizeTotal * ActualTotalSize;
                }
                else
                {
                    SelectedItemSize = ((PartitionInfo)SelectedItemElement.DataContext).Total_size / minSizeTotal * ActualTotalSize;
                    SelectedItemMinSize = partitionInfo.Used_size / minSizeTotal * ActualTotalSize;
                    // For any partition that is not simple, the maximum equals the current size,
                    // so the splitters can only shrink it, down to Used_size.
                    SelectedItemMaxSize = ((PartitionInfo)SelectedItemElement.DataContext).Total_size / minSizeTotal * ActualTotalSize;
                }
            }
            else
            {
                // With no checked PartitionInfo child, all three limits drop to 0, which makes
                // both drag handlers reject growth and shrinkage alike.
                SelectedItemSize = 0;
                SelectedItemMinSize = 0;
                SelectedItemMaxSize = 0;
            }

            // Each child's target width is computed up front; children without PartitionInfo keep
            // their MinWidth as width, though the loop never uses it for them.
            foreach (var (item, itemWidth) in from item in Children.OfType<SpaceAdjustGridItem>()
                                              let itemWidth = item.DataContext is PartitionInfo info ? info.Total_size / minSizeTotal * ActualTotalSize : item.MinWidth
                                              select (item, itemWidth))
            {
                item.HorizontalAlignment = HorizontalAlignment.Center;
                item.VerticalAlignment = VerticalAlignment.Center;

                // Any child left above 31 from an earlier selection goes back to 0, so only the
                // checked child ends up raised.
                if (Canvas.GetZIndex(item) > 31)
                {
                    Canvas.SetZIndex(item, 0);
                }

                // Children without PartitionInfo stay centred and keep their column width, margin
                // and MinWidth.
                if (!(item.DataContext is PartitionInfo itemInfo))
                {
                    continue;
                }

                // Simple partitions are aligned left and others stretch to fill their column.
                item.HorizontalAlignment = itemInfo.Partition_type == PartitionType.Simple ? HorizontalAlignment.Left : HorizontalAlignment.Stretch;
                item.VerticalAlignment = VerticalAlignment.Stretch;

                var column = Children.IndexOf(item);
                // IndexOf cannot be negative here because the item comes from Children; the check
                // only guards against more children than columns.
                if (column < ColumnDefinitions.Count)
                {
                    ColumnDefinitions[column].Width = new GridLength(itemWidth);
                }

                // Resetting the margin undoes the negative margin the size callback set during a
                // drag or earlier in this refresh.
                item.Margin = new Thickness(0);

                if (item.IsChecked == true)
                {
                    // The checked simple partition may not become narrower than its used space in
                    // pixels, 80 in the earlier example; other types get no minimum.
                    item.MinWidth = itemInfo.Partition_type == PartitionType.Simple ? itemInfo.Used_size / minSizeTotal * ActualTotalSize : 0;

                    // Raising the checked child above its neighbours keeps it drawn on top where
                    // widths overlap.
                    Canvas.SetZIndex(item, 32);
                    // Skips the MinWidth reset below, which applies to unchecked children only.
                    continue;
                }

                item.MinWidth = 0;
            }
        }

        #endregion

        #region 改变时

        /// <summary>
        /// 用户移动分隔栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridSplitter_OnDragCompleted(object sender, DragCompletedEventArgs e) => RefreshView();

        /// <summary>
        /// 当左拖动<see cref="SelectedItemSize"/>改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridSplitter_OnDragDelta_Left(object sender, DragDeltaEventArgs e)
        {
            // A drag that has left the control's height band above or below is not applied and
            // falls through to a refresh.
            if (e.VerticalChange > -ActualHeight && e.VerticalChange < ActualHeight)
            {
                // Dragging this splitter left grows the selection and right shrinks it; growth
                // must stay below the maximum and shrinkage above the minimum.
                if (e.HorizontalChange < 0 && SelectedItemSize + Math.Abs(e.HorizontalChange) < SelectedItemMaxSize
                    || e.HorizontalChange >= 0 && SelectedItemSize - e.HorizontalChange > SelectedItemMinSize)
                {
                    // The code expects a column just left of the selected one; that column's width
                    // minus the change must stay above ItemMinWidth.
                    if (ColumnDefinitions[Children.IndexOf(SelectedItemElement) - 1].Width.Value - e.HorizontalChange > ItemMinWidth)
                    {
                        // Example: size 200, minimum 80, change +30 and a 150-pixel left column
                        // give 170 > 80 and 120 > 50, so the size becomes 170.
                        SelectedItemSize -= e.HorizontalChange;
                        return;
                    }
                }
            }

            // Any rejected step rebuilds the layout from the partition data, which pulls the
            // columns back to sizes computed from Total_size.
            RefreshView();
        }

        /// <summary>
        /// 当右拖动<see cref="SelectedItemSize"/>改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridSplitter_OnDragDelta_Right(object sender, DragDeltaEventArgs e)
        {
            // Same vertical band check as the left splitter.
            if (e.VerticalChange > -ActualHeight && e.VerticalChange < ActualHeight)
            {
                // For this splitter the direction is mirrored: dragging right grows the selection
                // and dragging left shrinks it.
                if (e.HorizontalChange > 0 && SelectedItemSize + e.HorizontalChange < SelectedItemMaxSize
                    || e.HorizontalChange <= 0 && SelectedItemSize - Math.Abs(e.HorizontalChange) > SelectedItemMinSize)
                {
                    // Mirrors the left check on the column just right of the selected one.
                    if (ColumnDefinitions[Children.IndexOf(SelectedItemElement) + 1].Width.Value - e.HorizontalChange > ItemMinWidth)
                    {
                        // Example: size 200, maximum 400, change +50 and a 150-pixel right column
                        // give 250 < 400 and 100 > 50, so the size becomes 250.
                        SelectedItemSize += e.HorizontalChange;
                        return;
                    }
                }
            }

            // As on the left side, a rejected step falls back to a full refresh.
            RefreshView();
        }

        /// <summary>
        /// 分区树图的实际大小发生变化时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpaceAdjustGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // This keeps the bindable copy of the width current. ActualTotalSize is
            // recalculated by the refresh below only while it is still 0.
            ActualTotalWidth = ActualWidth;
            // Column widths are recomputed against the captured ActualTotalSize, not the new
            // ActualWidth.
            RefreshView();
        }

        #endregion
    }
}
