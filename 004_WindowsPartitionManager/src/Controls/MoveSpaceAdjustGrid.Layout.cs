using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// The layout half: one column a block, sized by the partition's usable space, and a splitter
    /// on the right edge of every other column that moves space between it and the next block.
    /// </summary>
    public partial class MoveSpaceAdjustGrid
    {
        /// <summary>
        /// The index-th child of type T, or null past the last.
        /// </summary>
        private T FindVisualChild<T>(int index) where T : FrameworkElement
        {
            return Children.OfType<T>().ElementAtOrDefault(index);
        }

        /// <summary>
        /// The child of type T showing the partition with the id; an index of -1 searches them all.
        /// </summary>
        private T FindVisualChild<T>(int index, Guid? id) where T : FrameworkElement
        {
            return Children.OfType<T>()
                .Where((e, i) => (index < 0 || i == index) && (e.DataContext as PartitionInfo)?.Id == id)
                .FirstOrDefault();
        }

        /// <summary>
        /// The first child of type T for which predicate(child, value) gives expected, paired with
        /// the value; the key is null when none does.
        /// </summary>
        private KeyValuePair<T, TVal> FindVisualChild<T, TKey, TVal>(Func<T, TVal, TKey> predicate, TKey expected, TVal value) where T : FrameworkElement
        {
            var child = Children.OfType<T>().FirstOrDefault(e => EqualityComparer<TKey>.Default.Equals(predicate(e, value), expected));
            return new KeyValuePair<T, TVal>(child, value);
        }

        private int GetIndexByGridSplitter(DependencyObject splitter)
        {
            return splitter is UIElement element ? GetColumn(element) : -1;
        }

        /// <summary>
        /// The splitter sits on the right edge of its column, so the block before it is that
        /// column's.
        /// </summary>
        private int GetPreviousItemIndex(int splitterIndex)
        {
            return splitterIndex;
        }

        /// <summary>
        /// Usable space of all blocks shown.
        /// </summary>
        private double GetTotalSize()
        {
            return ItemsSource?.OfType<PartitionInfo>().Where(e => e.Usable_Size > 0).Sum(e => e.Usable_Size) ?? 0d;
        }

        private double CalculateItemWidth(PartitionInfo partition, double totalSize)
        {
            return totalSize > 0 ? partition.Usable_Size / totalSize * ActualWidth : 0d;
        }

        private void AddColumn(double width, bool withSplitter)
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width), MinWidth = ItemMinWidth });
            if (!withSplitter)
            {
                return;
            }
            var splitter = new GridSplitter
            {
                Width = 4,
                HorizontalAlignment = HorizontalAlignment.Right,
                ResizeBehavior = GridResizeBehavior.CurrentAndNext,
            };
            if (GridSplitterStyle != null)
            {
                splitter.Style = GridSplitterStyle;
            }
            splitter.DragDelta += child_DragDelta;
            SetColumn(splitter, ColumnDefinitions.Count - 1);
            SetZIndex(splitter, 1);
            Children.Add(splitter);
        }

        private void AddItem(PartitionInfo partition, int index, double width)
        {
            var item = new MoveSpaceAdjustGridItem { DataContext = partition, PreviousIndex = index - 1, ItemWidth = width };
            if (ItemContainerStyle != null)
            {
                item.Style = ItemContainerStyle;
            }
            if (ItemTemplate != null)
            {
                item.Template = ItemTemplate;
            }
            // A click makes the block's partition the selected item before the selection is
            // refreshed from it.
            item.Checked += (sender, e) => SelectedItem = partition;
            item.Checked += MoveSpaceAdjustGrid_OnSelected;
            SetColumn(item, index);
            Children.Add(item);
        }

        /// <summary>
        /// Takes the blocks' measured widths and their partitions' limits into the blocks.
        /// </summary>
        private void RefreshIl()
        {
            ActualTotalWidth = ColumnDefinitions.Sum(e => e.ActualWidth);
            ActualTotalSize = GetTotalSize();
            foreach (var item in Children.OfType<MoveSpaceAdjustGridItem>())
            {
                var column = GetColumn(item);
                var partition = (PartitionInfo)item.DataContext;
                item.ItemWidth = ColumnDefinitions[column].ActualWidth;
                item.ItemMinWidth = ItemMinWidth;
                // A block can take over its neighbour's space down to that neighbour's minimum.
                item.ItemMaxWidth = item.ItemWidth + (column + 1 < ColumnDefinitions.Count ? ColumnDefinitions[column + 1].ActualWidth - ItemMinWidth : 0d);
                item.ItemMinSize = partition.Used_size;
                item.ItemTotalSize = partition.Usable_Size;
                item.ItemStartOffset = partition.Disk_offset;
                item.IsCanExtend = partition.IsCanExtend;
                item.RefreshSize();
            }
        }

        /// <summary>
        /// Gives the selected block the width its SelectedItemSize stands for.
        /// </summary>
        private void RefreshSelectionSize()
        {
            if (SelectedItemElement == null || !Children.Contains(SelectedItemElement) || ActualTotalSize <= 0)
            {
                return;
            }
            var width = SelectedItemSize * ActualTotalWidth / ActualTotalSize;
            var column = ColumnDefinitions[GetColumn(SelectedItemElement)];
            if (Math.Abs(column.ActualWidth - width) > 0.5)
            {
                column.Width = new GridLength(width);
            }
        }

        /// <summary>
        /// The size a block's width stands for; the last block takes what the others leave, so
        /// the sizes add up to the total.
        /// </summary>
        private double ComputeActualSize(PartitionInfo partition, double actualWidthPerGb, bool isLast)
        {
            if (isLast)
            {
                return GetTotalSize() - ItemsSource.OfType<PartitionInfo>().Where(e => e.Usable_Size > 0 && e != partition).Sum(e => e.Width);
            }
            var element = FindVisualChild<MoveSpaceAdjustGridItem>(-1, (Guid?)partition.Id);
            return element == null || actualWidthPerGb <= 0 ? partition.Usable_Size : element.ActualWidth / actualWidthPerGb;
        }
    }
}
