/*
 * Value converters for WPF bindings that turn bound values into tooltips, widths, brushes,
 * visibility and booleans for the partition manager's views. Every ConvertBack returns null, so
 * all of them work one way only. The multi-value converters read their inputs by fixed position in
 * the values array. When those inputs have the wrong type they return NaN or
 * DependencyProperty.UnsetValue. The cluster converter passes the cluster dictionary to the
 * NTFSSupport, FAT32Support and XFATSupport helpers and wraps the result as ClusterItem objects,
 * while the disk converter queries DiskManager's partitions on every conversion.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace WindowsPartitionManager.Converters;

public class NonEmptyToolTipConverter : IValueConverter {
	/// <summary>
	/// Null, empty and non-string values become null, which leaves the tooltip unset so no empty
	/// popup appears; non-empty strings pass through unchanged.
	/// </summary>
	[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Suppress warning because parameter needs to be there of function to be a value converter")]
	public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => string.IsNullOrEmpty(value as string) ? null : value;

	public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;
}

public class MinimumProgressWidthConverter : IMultiValueConverter {
	/// <summary>
	/// values[0] is the minimum width and values[1] the container width, and both must be boxed
	/// doubles. For example, min 50 and container 200 give min(max(50, 196), 200) = 196, while min
	/// 300 and container 200 give 200, so the container always caps the result.
	/// </summary>
	public object? Convert(object?[] values, System.Type targetType, object parameter, CultureInfo culture) {
		// Only return a value when we have enough data
		if (values.Length > 1 && values[0] is double && values[1] is double) {
			// Get the input values
			double minWidth = (double)values[0]!;
			double containerWidth = (double)values[1]!;

			// The return value is the max value of the minimum width and probably available width.
			// This make sure that the width is at least min width and don't need to resize when we do the conversion in next step
			// We also make sure that the width won't exceed the parent
			return System.Math.Min(System.Math.Max(minWidth, containerWidth - 4), containerWidth);
		}
		// Otherwise, we cannot process and return NaN to indicate that it's not a number
		else {
			return double.NaN;
		}
	}

	public object?[]? ConvertBack(object? value, System.Type[] targetTypes, object? parameter, CultureInfo culture) => null;
}

public class CapacityLimitBrushConverter : IValueConverter {
	/// <summary>
	/// Tries two theme resource keys in order and returns null when neither resolves to a Brush;
	/// Convert then falls back to Black.
	/// </summary>
	private static System.Windows.Media.Brush? GetDefaultBrush() {
		if (Application.Current.TryFindResource("FlyoutBorderBrush") is System.Windows.Media.Brush brush) {
			return brush;
		}

		if (Application.Current.TryFindResource("Hl94rfPfeAWV1Efr8M8") is System.Windows.Media.Brush brush2) {
			return brush2;
		}

		return null;
	}

	[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Suppress warning because parameter needs to be there of function to be a value converter")]
	public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => System.Convert.ToDouble(value) switch {
		>= 1.0 => System.Windows.Media.Brushes.Red,
		>= 0.8 => System.Windows.Media.Brushes.OrangeRed,
		>= 0.6 => System.Windows.Media.Brushes.Orange,
		_ => GetDefaultBrush() ?? System.Windows.Media.Brushes.Black
	};

	public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;
}

public class CloneMaximumConverter : IMultiValueConverter {
	/// <summary>
	/// Proceeds only when values[1] is a double, then returns the smallest double among all entries
	/// and ignores entries of other types; for example {500.0, 320.0, "x"} gives 320.
	/// </summary>
	public object? Convert(object?[] values, System.Type targetType, object parameter, CultureInfo culture) {
		// Only return a value when we have enough data
		if (values[1] is double) {
			return values.OfType<double?>().Where(dVal => dVal is not null).Min();
		}
		// Otherwise, we cannot process and return NaN to indicate that it's not a number
		else {
			return double.NaN;
		}
	}

	public object?[]? ConvertBack(object? value, System.Type[] targetTypes, object? parameter, CultureInfo culture) => null;
}

/// <summary>
/// One entry in a cluster-size list, copied from a key/value pair of the cluster dictionary.
/// </summary>
public class ClusterItem {
	public long Key { get; set; }
	public string? Value { get; set; }
}

public class ClusterItemsSourceConverter : IMultiValueConverter {
	public object? Convert(object?[] values, System.Type targetType, object parameter, CultureInfo culture) {
		// values[0] is the cluster dictionary, values[1] the partition size in bytes and values[2]
		// the file system type. If values[2] is a FileSystemType the NTFS helper is used,
		// otherwise the FAT32 helper. The size-aware overload runs only when values[1] is a
		// double.
		if (values[0] is System.Collections.Generic.Dictionary<long, string> clusters) {
			System.Collections.Generic.Dictionary<long, string> subClusters;
			Models.FileSystemType fileSystem;
			int itemSize;
			if (values[1] is double partSizeInByte) {
				if (values[2] is Models.FileSystemType fsType) {
					(subClusters, itemSize, fileSystem) = NTFSSupport.GetClusters(clusters, partSizeInByte, fsType);
				} else {
					(subClusters, itemSize, fileSystem) = FAT32Support.GetClusters(clusters, partSizeInByte);
				}
			} else {
				if (values[2] is Models.FileSystemType) {
					(subClusters, itemSize, fileSystem) = NTFSSupport.GetClusters(clusters);
				} else {
					(subClusters, itemSize, fileSystem) = FAT32Support.GetClusters(clusters);
				}
			}

			System.Collections.Generic.IEnumerable<ClusterItem> items = subClusters.Select(dCluster => new ClusterItem {
				Key = dCluster.Key,
				Value = dCluster.Value
			});

			// An optional fourth value set to true applies the XFAT offset. The first index items
			// are skipped, and positions at or above newItemSize get a key one higher, which keeps
			// every dictionary key distinct before its Values are taken.
			if (values.Length > 3) {
				// Check if function parameter is true or false
				if (values[3] is true) {
					(int index, int newItemSize) = XFATSupport.GetClustersOffset(fileSystem);

					items = items.Skip(index).
                            Select((bCluster, bIndex) => new {
                    Cluster = bCluster,
                    Index = bIndex
                }).ToDictionary(entry => entry.Index >= newItemSize
                        ? entry.Index + 1
                        : entry.Index,
                    entry => entry.Cluster).Values;
				}
			}

			return items;
		}

		// Returning UnsetValue lets WPF use the target's FallbackValue or default when values[0]
		// is not the expected dictionary.
		return System.Windows.DependencyProperty.UnsetValue as object;
	}

    public object?[]? ConvertBack(object? value, System.Type[] targetTypes, object? parameter, CultureInfo culture) => null;
}

/// <summary>
/// Returns Visible only for an ICollection with zero items; non-collections, null included, are
/// collapsed.
/// </summary>
public class CollectionIsEmptyToVisibilityConverter : IValueConverter {
	public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => value is System.Collections.ICollection collection
			? collection.Count == 0
				? System.Windows.Visibility.Visible
				: System.Windows.Visibility.Collapsed
			: System.Windows.Visibility.Collapsed;

	public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;
}

public class CollectionToBoolConverter : IValueConverter {
	public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => value is System.Collections.ICollection collection
			&& collection.Count > 0;

	public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;
}

public class CompareIntValueConverter : IValueConverter {
	/// <summary>
	/// The parameter is converted with System.Convert.ToInt32, so a XAML string "2" matches the int
	/// value 2; non-int values give false.
	/// </summary>
	public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => value is int val && val == System.Convert.ToInt32(parameter);

	public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;

}

public class DiskIsEnabledTypeConverter : IValueConverter {
	/// <summary>
	/// With parameter true the result is simply mode != 0. Otherwise, mode 0 gives false when any
	/// partition has its boot flag set, is XFAT, or is an XFAT extended partition whose
	/// IsSupported() is not false. Other modes give false when any partition has its boot flag set,
	/// or is an XFAT extended partition whose IsSupported() is not true or whose type is XFAT.
	/// Non-int values give false.
	/// </summary>
	public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => value is int mode
			? parameter is true
				? mode == 0 ? false : true
				: value switch { 
                    0 => DiskManager.GetPartitions().Any(partition => (partition.ExtendedPartType == Models.ExtendedPartitionType.XFAT && partition.System_type.IsSupported() != false) || partition.Boot_indicator || partition.System_type == Models.FileSystemType.XFAT) ? false : true, 
                    _ => DiskManager.GetPartitions().Any(partition => (partition.ExtendedPartType == Models.ExtendedPartitionType.XFAT && (partition.System_type.IsSupported() != true || partition.System_type == Models.FileSystemType.XFAT)) || partition.Boot_indicator) ? false : true, 
                }
			: false;

	public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;
}
