/*
 * A ListBox whose template is expected to provide a Grid named PART_root; it requests a new
 * measure pass when the template is applied and whenever items change, so both this control and a
 * containing ItemsControl lay out again.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Controls;

[TemplatePart(Name = "PART_root", Type = typeof(Grid))]
internal class PartitionListBox : ListBox
{
    public static readonly DependencyProperty ItemPartitionMinWidthProperty = DependencyProperty.Register(nameof(ItemPartitionMinWidth), typeof(double), typeof(PartitionListBox), new PropertyMetadata(110.0));

    public double ItemPartitionMinWidth
    {
        get
        {
            return Convert.ToDouble(GetValue(ItemPartitionMinWidthProperty));
        }

        set
        {
            SetValue(ItemPartitionMinWidthProperty, value);
        }
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        var grid = GetTemplateChild("PART_root") as Grid;
        InvalidateRoot(grid);
        // Passes itself as sender so that, when its logical parent is an ItemsControl, that parent
        // measures again with the new template.
        InvalidateParentItems(this, new RoutedEventArgs());
    }

    private void InvalidateParentItems(object sender, RoutedEventArgs e)
    {
        if (sender is Control control && control.Parent is ItemsControl items)
        {
            items.InvalidateMeasure();
        }
    }

    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnItemsChanged(e);
        InvalidateMeasure();
        InvalidateArrange();
    }

    private void InvalidateRoot(Grid root)
    {
        if (root != null)
        {
            root.InvalidateMeasure();
        }
    }
}
