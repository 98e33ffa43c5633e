using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Reads back the disk list exported before a recovery, from the recovery's folder.
    /// </summary>
    public class XmlExporter
    {
        private readonly DirectoryGetter _directory;

        public XmlExporter(DirectoryGetter directory)
        {
            _directory = directory;
        }

        /// <summary>
        /// The exported disks and the export itself; an empty list when nothing was exported.
        /// </summary>
        public Tuple<List<DiskInfo>, T> Export<T>(string fileName) where T : XmlExportExample, new()
        {
            FileInfo file = _directory.GetFile(fileName);
            T export = file.Exists ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file.FullName)) ?? new T() : new T();
            return Tuple.Create(export.DiskInfos, export);
        }
    }
}
