using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The partition images a restore can write back, as the restore configuration beside the
    /// program lists them.
    /// </summary>
    public static class BackupAndReStoreListModel
    {
        /// <summary>
        /// The restore configuration file.
        /// </summary>
        public static string ReStoreConfigPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReStoreConfig.json");

        private static List<BackUpImageInfo> reStoreConfigDetail;

        /// <summary>
        /// Read from the configuration on first use; empty when there is none.
        /// </summary>
        public static List<BackUpImageInfo> ReStoreConfigDetail => reStoreConfigDetail ??= File.Exists(ReStoreConfigPath)
            ? JsonConvert.DeserializeObject<List<BackUpImageInfo>>(File.ReadAllText(ReStoreConfigPath)) ?? new List<BackUpImageInfo>()
            : new List<BackUpImageInfo>();
    }
}
