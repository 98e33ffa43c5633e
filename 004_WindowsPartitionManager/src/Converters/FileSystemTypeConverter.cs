/*
 * The multi-value converter returns true only when the first bound value is FileSystemType.EXFAT
 * and ignores the others. The class also holds string checks on file system names: one for
 * optical-disc formats and one list shared by the MBR and GPT checks. FileSystemTypeItem pairs an
 * enum key with display text.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WindowsPartitionManager.Cleaner;
using WindowsPartitionManager.Core;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    public class FileSystemTypeConverter: IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be a boxed FileSystemType; null or any other type throws on unboxing.
            if ((FileSystemType)values[0] == FileSystemType.EXFAT)
            {
                return true;
            }
            return false;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// File systems Windows reads and writes itself, on either partition table.
        /// </summary>
        private static readonly string[] WindowsFileSystems = { "NTFS", "FAT", "FAT12", "FAT16", "FAT32", "exFAT", "ReFS" };

        /// <summary>
        /// The file system of an optical disc (UDF or CDFS).
        /// </summary>
        public static bool IsCDRomFileSystem(string fileSystem)
        {
            return string.Equals(fileSystem, "UDF", StringComparison.OrdinalIgnoreCase) || string.Equals(fileSystem, "CDFS", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsMbrFileSystem(string fileSystem)
        {
            // The match ignores case, so "ntfs" passes like "NTFS"; null matches no entry and
            // gives false.
            return Array.Exists(WindowsFileSystems, e => string.Equals(e, fileSystem, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsGptFileSystem(string fileSystem)
        {
            // Accepts exactly the same names as the MBR check.
            return IsMbrFileSystem(fileSystem);
        }
    }
    
    /// <summary>
    /// Pairs a FileSystemType with its display text.
    /// </summary>
    public class FileSystemTypeItem
    {
        public FileSystemType Key { get; set; }

        public string Value { get; set; }
    }  
}
