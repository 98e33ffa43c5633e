/*
 * Builds the partition operations shown in a menu. A single PartitionInfo takes the
 * single-partition path, and any other value is treated as a selection list. Entries are added in
 * menu order, and some branches clear the list and rebuild it. IsNativePartition asks the
 * DriveLetterConverter singleton for the disk's scheme and asks FileSystemTypeConverter which file
 * systems that scheme accepts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
	public class PartitionMenuConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return GetPartitionOperations(value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		public List<PartitionOperation> GetPartitionOperations(object value)
		{
			if (value is PartitionInfo)
			{
				return PSGetPartitionOperations(value);
			}
			return PEGetPartitionOperations(value);
		}

		/// <summary>
		/// A null, non-list or empty value yields an empty list. Every element is cast to
		/// PartitionInfo, which throws for any other type.
		/// </summary>
		public List<PartitionOperation> PEGetPartitionOperations(object value)
		{
			List<PartitionOperation> list = new List<PartitionOperation>();
			IList list2 = value as IList;
			if (list2 == null || list2.Count == 0)
			{
				return list;
			}
			list.Add(new PartitionOperation(PartitionOperationType.DeletePartition));
			PartitionInfo partitionInfo = list2[0] as PartitionInfo;
			// A selection spanning more than one distinct name keeps Delete and adds
			// ChangeDriveLetter, plus a single Format if any item is native.
			if (list2.Cast<PartitionInfo>().Select((PartitionInfo p) => p.Name).Distinct()
				.Count() > 1)
			{
				list.Add(new PartitionOperation(PartitionOperationType.ChangeDriveLetter));
				foreach (PartitionInfo item in list2)
				{
					if (IsNativePartition(item))
					{
						list.Add(new PartitionOperation(PartitionOperationType.FormatPartition));
						break;
					}
				}
			}
			else if (list2.Cast<PartitionInfo>().Select((PartitionInfo p) => p.Name).ToList()
				.Contains("Other"))
			{
				// A same-named selection containing "Other" offers Format, with Delete only for a
				// single item. A CD-ROM file system on the first item replaces all of this with
				// Eject.
				list.Clear();
				list.Add(new PartitionOperation(PartitionOperationType.FormatPartition));
				if (list2.Count == 1)
				{
					list.Add(new PartitionOperation(PartitionOperationType.DeletePartition));
				}
				if (FileSystemTypeConverter.IsCDRomFileSystem(partitionInfo.System_type.ToString()))
				{
					list.Clear();
					list.Add(new PartitionOperation(PartitionOperationType.EjectPartition));
				}
			}
			else
			{
				// A single item or a reserved partition in the selection drops the default Delete;
				// the check after Format adds it back, once, for a single item that is not reserved.
				if (list2.Count == 1 || list2.Cast<PartitionInfo>().Select((PartitionInfo p) => p.Mount_point).Contains("<reserved partition>"))
				{
					list.Clear();
				}
				list.Add(new PartitionOperation(PartitionOperationType.FormatPartition));
				// The first item's file system decides ChangeDriveLetter. For example, one
				// unreserved NTFS item yields Format, ChangeDriveLetter, Delete, while two
				// same-named items of another file system yield Delete, Format.
				if (partitionInfo.System_type == FileSystemType.NTFS || partitionInfo.System_type == FileSystemType.ReFS)
				{
					list.Add(new PartitionOperation(PartitionOperationType.ChangeDriveLetter));
				}
				if (list2.Count == 1 && partitionInfo.Mount_point != "<reserved partition>")
				{
					list.Add(new PartitionOperation(PartitionOperationType.DeletePartition));
				}
			}
			return list;
		}

		/// <summary>
		/// Delete comes first, and primary GPT partitions add HyperPartition. Properties is
		/// appended last even after the CD-ROM case cuts the list to Eject. A native NTFS primary
		/// GPT partition gives Delete, HyperPartition, Format, ChangeDriveLetter, Properties.
		/// </summary>
		private List<PartitionOperation> PSGetPartitionOperations(object value)
		{
			List<PartitionOperation> list = new List<PartitionOperation>();
			if (value is PartitionInfo partitionInfo)
			{
				list.Add(new PartitionOperation(PartitionOperationType.DeletePartition));
				if (partitionInfo.Origin_partition_type == OriginPartitionType.PrimaryGPTPartition)
				{
					list.Add(new PartitionOperation(PartitionOperationType.HyperPartition));
				}
				// Matching is by substring of the enum name, so any type name containing NTFS, FAT
				// or ReFS qualifies.
				if (partitionInfo.System_type.ToString().Contains("NTFS") || partitionInfo.System_type.ToString().Contains("FAT") || partitionInfo.System_type.ToString().Contains("ReFS"))
				{
					list.Add(new PartitionOperation(PartitionOperationType.FormatPartition));
					list.Add(new PartitionOperation(PartitionOperationType.ChangeDriveLetter));
				}
				// Non-native partitions can get Format a second time after the NTFS/FAT/ReFS
				// branch; the list is not de-duplicated.
				if (!IsNativePartition(partitionInfo))
				{
					list.Add(new PartitionOperation(PartitionOperationType.FormatPartition));
					if (FileSystemTypeConverter.IsCDRomFileSystem(partitionInfo.System_type.ToString()))
					{
						list.Clear();
						list.Add(new PartitionOperation(PartitionOperationType.EjectPartition));
					}
				}
				list.Add(new PartitionOperation(PartitionOperationType.PartitionProperties));
			}
			return list;
		}

		/// <summary>
		/// A partition is native when its file system is in the set accepted for its disk's scheme.
		/// MBR is checked first and GPT only if that fails.
		/// </summary>
		public bool IsNativePartition(PartitionInfo partitionInfo)
		{
			FileSystemTypeConverter fileSystemTypeConverter = new FileSystemTypeConverter();
			string partitionFileSystem = partitionInfo.System_type.ToString();
			return (DriveLetterConverter.Instance().KernelGetDiskLayout(partitionInfo).IsMbr() && fileSystemTypeConverter.IsMbrFileSystem(partitionFileSystem)) || (DriveLetterConverter.Instance().IsGpt(partitionInfo) && fileSystemTypeConverter.IsGptFileSystem(partitionFileSystem));
		}
	}
}
