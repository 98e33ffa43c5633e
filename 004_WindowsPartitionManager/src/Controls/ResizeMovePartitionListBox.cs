/*
 * Lays out disks and their partitions as grid columns. When the columns plus the header are wider
 * than the control, it shrinks every column in proportion, then copies the widths into each disk
 * and partition grid. Item changes, ShowAllPartitions changes and CanResize changes on watched
 * partition models all call OnLayoutChanged. OnArrangeLayout, raised by a Grid, works out the
 * widths and passes them to RefreshArrangeLayout. RefreshArrangeLayout clears IsLayoutReady,
 * rewrites widths and tags, then sets IsLayoutReady again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Models;
using DiskManagement;
using System.Windows.Threading;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// 右键菜单，拖动调节分区大小
    /// </summary>
    public partial class ResizeMovePartitionListBox : SpaceListBox
    {

        /// <summary>
        /// Holds every model whose PropertyChanged is currently subscribed, so the handlers can be
        /// removed later; it is emptied and refilled on each item change.
        /// </summary>
        private readonly List<INotifyPropertyChanged> notifyPropertyChangedModels = new List<INotifyPropertyChanged>();

        public ResizeMovePartitionListBox()
        {
            // Marks every bring-into-view request as handled, so focusing or selecting an item
            // does not scroll the control.
            RequestBringIntoView += (sender, e) => e.Handled = true;
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Handlers are removed before the base update and added after it, so models that left
            // the collection stop triggering layout and no model ends up subscribed twice.
            DetachWeakHandlers();
            base.OnItemsChanged(e);
            AttachWeakHandlers();
            OnLayoutChanged();
        }

        private void AttachWeakHandlers()
        {
            // Clearing drops the record without unsubscribing, so this relies on
            // DetachWeakHandlers having run first.
            notifyPropertyChangedModels.Clear();

            foreach (object item in this.Items)
            {
                // Top-level partitions are watched directly, and a PartitionContainer contributes
                // each entry of its ResizeMovePartitionListBoxItemsSource; any other item is
                // ignored.
                PartitionInfo model = item as PartitionInfo;
                if (model != null)
                {
                    model.PropertyChanged += OnItemPropertyChanged;
                    notifyPropertyChangedModels.Add(model);
                }

                PartitionContainer container = item as PartitionContainer;
                if (container != null)
                {
                    foreach (var subitem in container.ResizeMovePartitionListBoxItemsSource)
                    {
                        subitem.PropertyChanged += OnItemPropertyChanged;
                        notifyPropertyChangedModels.Add(subitem);
                    }
                }
            }
        }

        private void DetachWeakHandlers()
        {
            foreach (var item in notifyPropertyChangedModels)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
            }
            notifyPropertyChangedModels.Clear();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CanResize triggers a relayout; other property changes are ignored.
            if ("CanResize" == e.PropertyName)
            {
                OnLayoutChanged();
            }
        }

        /// <summary>
        /// Outside code can read IsLayoutReady, but only this class can set it through the key; it
        /// starts as false.
        /// </summary>
        private static readonly DependencyPropertyKey IsLayoutReadyPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("IsLayoutReady", typeof(bool),
                typeof(ResizeMovePartitionListBox), new PropertyMetadata(false));

        public static readonly DependencyProperty IsLayoutReadyProperty =
            IsLayoutReadyPropertyKey.DependencyProperty;

        public bool IsLayoutReady => (bool)GetValue(IsLayoutReadyProperty);

        /// <summary>
        /// Any change of value reruns the layout through the change callback.
        /// </summary>
        public static readonly DependencyProperty ShowAllPartitionsProperty =
            DependencyProperty.Register("ShowAllPartitions", typeof(bool), typeof(ResizeMovePartitionListBox),
                new PropertyMetadata(false, (_, __) => ((ResizeMovePartitionListBox)_).OnLayoutChanged()));

        /// <summary>
        /// 即使空间被压缩时也显示所有分区，用于取消完成操作后的过
        /// </summary>
        public bool ShowAllPartitions
        {
            get { return (bool)GetValue(ShowAllPartitionsProperty); }
            set { SetValue(ShowAllPartitionsProperty, value); }
        }

        protected override bool UsesLegacyLayout => true;

        /// <summary>
        /// totalSizes holds one width per outer grid column. It is read at gridIndex + 1 for an
        /// extended partition and at i + 1 for the i-th sorted disk.
        /// </summary>
        private void RefreshArrangeLayout(Grid grid, double[] totalSizes)
        {
            // Disks and visible disk-tagged columns are sorted by the same product-name key, so
            // the i-th disk lines up with the i-th column; zero-width columns are left out.
            var orderedDisks = Items.OfType<DiskGrid>().OrderBy(d => d.Disk?.Product_name).ToList();
            var orderedDiskColumnDefinitions = grid.ColumnDefinitions
                .Where(c => c.ActualWidth != 0 && c.Tag is DiskGrid)
                .OrderBy(c => ((DiskGrid)c.Tag)?.Disk?.Product_name)
                .ToArray();

            // Send priority with Invoke sets the flag synchronously, so bindings see false before
            // any width changes.
            Dispatcher.Invoke(DispatcherPriority.Send, new Action(() => SetValue(IsLayoutReadyPropertyKey, false)));

            for (var i = 0; i < orderedDisks.Count; i++)
            {
                var o = orderedDisks[i];
                // Every StackPanel except the disk image panel is treated as a partition whose
                // DataContext is a PartitionInfo and whose first child Grid carries its inner
                // columns.
                foreach (StackPanel stackPanel in o.Children.OfType<StackPanel>()
                    .Where(c => c != o.ImageStackPanel))
                {
                    PartitionType partitionType = ((PartitionInfo)stackPanel.DataContext).Partition_type;
                    Grid partitionGrid = (Grid)stackPanel.Children.OfType<Grid>().First();
                    int gridIndex = Grid.GetColumn(partitionGrid);
                    int colSpan = Grid.GetColumnSpan(partitionGrid);
                    int count = partitionGrid.ColumnDefinitions.Count;
                    if (partitionType != PartitionType.Extended)
                    {
                        // Inner columns mirror, one for one, the outer columns starting just after
                        // the partition's own column.
                        var colDefs = grid.ColumnDefinitions.Skip(gridIndex + 1).Take(colSpan);
                        for (var j = 0; j < count; j++)
                        {
                            partitionGrid.ColumnDefinitions[j].Width = colDefs.ElementAt(j).Width;
                        }
                        // NaN width with stretch lets an ordinary partition take whatever the
                        // copied column widths give it.
                        stackPanel.Width = double.NaN;
                        stackPanel.HorizontalAlignment = HorizontalAlignment.Stretch;
                    }
                    else
                    {
                        stackPanel.Width = totalSizes[gridIndex + 1];
                        // FolderIndex of the selected file system decides folding: columns 1
                        // through it get zero star, and the others keep the outer widths. For
                        // example, FolderIndex 2 with five columns zeroes columns 1 and 2 and
                        // copies columns 0, 3 and 4.
                        int ifoldIndex = ((FileSystems)((ComboBox)stackPanel.FindName("combobox"))
                            .SelectedItem
                            ).FolderIndex;

                        {
                            var colDefs = grid.ColumnDefinitions.Skip(gridIndex + 1).Take(colSpan);
                            var j = 0;
                            partitionGrid.ColumnDefinitions[j].Width = colDefs.ElementAt(j).Width;
                            for (j = 1; j <= ifoldIndex; j++)
                            {
                                partitionGrid.ColumnDefinitions[j].Width = new GridLength(0, GridUnitType.Star);
                            }
                            for (j = ifoldIndex + 1; j < count; j++)
                            {
                                partitionGrid.ColumnDefinitions[j].Width = colDefs.ElementAt(j).Width;
                            }
                        }
                    }
                }
                if (o.Disk != null)
                {
                    o.Width = totalSizes[i + 1];
                }
                // Column i + 1 takes the i-th sorted disk column's width, and the next column is
                // tagged with that disk. Other columns at 1, 1 + (n + 1), 1 + 2(n + 1) and so on
                // become Auto and are tagged with the disk at that step, where n is the visible
                // disk column count. With n = 2, those are columns 1, 4 and 7 for disks 0, 1 and
                // 2.
                for (var j = 0; j < grid.ColumnDefinitions.Count; j++)
                {
                    if (j == i + 1)
                    {
                        grid.ColumnDefinitions[j].Width = orderedDiskColumnDefinitions[i].Width;
                        grid.ColumnDefinitions[j + 1].Tag = o;
                    }
                    else if ((j - 1) % (orderedDiskColumnDefinitions.Length + 1) == 0)
                    {
                        grid.ColumnDefinitions[j].Width = GridLength.Auto;
                        grid.ColumnDefinitions[j].Tag = orderedDisks[(j - 1) / (orderedDiskColumnDefinitions.Length + 1)];
                    }
                }
            }

            Dispatcher.Invoke(DispatcherPriority.Send, new Action(() => SetValue(IsLayoutReadyPropertyKey, true)));
        }

        private void OnArrangeLayout(object sender, RoutedEventArgs e)
        {
            var grid = sender as Grid;
            if (grid == null) return;
            double totalSizeOfEverything = grid.ColumnDefinitions.Sum(c => c.ActualWidth);
            // The header takes space beside the columns but is not one of them, so its width is
            // added.
            double totalWidthOfEverything = totalSizeOfEverything + HeaderWidth.Value;
            // Shrinking happens only on overflow with ShowAllPartitions off; with it on, columns
            // keep their actual widths even past the edge.
            if (totalWidthOfEverything > ActualWidth && !ShowAllPartitions)
            {
                double targetWidth = ActualWidth - HeaderWidth.Value;
                double[] totalSizes = new double[grid.ColumnDefinitions.Count];
                // d is a running total of each column's share of targetWidth, rounded up. With
                // targetWidth 300 and columns 100, 200 and 300 wide, totalSizes becomes 50, 150,
                // 300.
                double d = 0;
                d += Math.Ceiling(targetWidth * grid.ColumnDefinitions[0].ActualWidth / totalSizeOfEverything);
                totalSizes[0] = d;
                for (var i = 1; i < grid.ColumnDefinitions.Count; i++)
                {
                    d += Math.Ceiling(targetWidth * grid.ColumnDefinitions[i].ActualWidth / totalSizeOfEverything);
                    totalSizes[i] = d;
                }

                // Makes the running totals rise by at least one at each step, so every column,
                // even a zero-width one, gets at least one unit. For example, 50, 50, 300 becomes
                // 50, 51, 300.
                for (int i = 0; i + 1 < totalSizes.Length; i++)
                {
                    if (totalSizes[i] >= totalSizes[i + 1])
                    {
                        totalSizes[i + 1] = totalSizes[i] + 1;
                    }
                }

                // RefreshArrangeLayout takes each column's own width, as in the branch below, so
                // each column gets its running total less the one before it.
                RefreshArrangeLayout(grid, totalSizes.Select((t, i) => i == 0 ? t : t - totalSizes[i - 1]).ToArray());
            }
            else
            {
                // The widest column per disk product name is summed, with untagged columns sharing
                // a null key, over at most Items.Count groups; this total only tells whether
                // anything has been measured yet.
                totalSizeOfEverything = grid.ColumnDefinitions
                    .GroupBy(c => (c.Tag as DiskGrid)?.Disk.Product_name, (k, g) => g.Max(c => c.ActualWidth))
                    .Take(Items.Count)
                    .Sum();
                if (totalSizeOfEverything != 0)
                {
                    // Without shrinking, each column's actual width is passed straight through.
                    RefreshArrangeLayout(grid, grid.ColumnDefinitions.Select(c => c.ActualWidth).ToArray());
                }
            }
        }
    }
}
