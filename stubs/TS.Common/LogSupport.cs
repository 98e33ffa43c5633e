// Stand-in for the outside library TS.Common: the log files, log archive and version texts its log
// collection uses, and the partition caches it measures. No log leaves this machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using Newtonsoft.Json;

namespace TS.Common
{
    public static class LogManager
    {
        private static readonly NLog.ILogger logger = NLog.LogManager.GetLogger("TS.Common");

        /// <summary>
        /// Tells this run's logs apart: the time the program started.
        /// </summary>
        public static string LogSerialNum { get; } = DateTime.Now.ToString("yyyyMMddHHmmss");

        public static void Info(string message)
        {
            logger.Info(message);
        }

        /// <summary>
        /// The memory this process holds now, as text.
        /// </summary>
        public static string NowSize()
        {
            return (Process.GetCurrentProcess().WorkingSet64 / 1048576.0).ToString("0.##") + "MB";
        }
    }

    public static class AppDirs
    {
        public static string PathUserDiskDataMoveLogsDir { get; } = Path.Combine(Path.GetTempPath(), "DiskDataMoveLogs");
    }

    public static class OperationConst
    {
        private static readonly Version version = (Assembly.GetEntryAssembly() ?? typeof(OperationConst).Assembly).GetName().Version;

        /// <summary>
        /// Where feedback would go; the feedback service is a host, so it stays on this machine.
        /// </summary>
        public static string FeedBackUrl { get; } = "http://127.0.0.1/feedback";

        public static string BugsplatVersion { get; } = version.ToString(3);

        public static string VersionWithBit { get; } = version.ToString(3) + (Environment.Is64BitProcess ? "_x64" : "_x86");

        /// <summary>
        /// The addresses of this machine's network interfaces.
        /// </summary>
        public static List<string> LocalIpAndIpListInfos
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .SelectMany(e => e.GetIPProperties().UnicastAddresses)
                    .Select(e => e.Address.ToString())
                    .ToList();
            }
        }
    }

    public static class JSONHelper
    {
        public static string ToJSON(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }

    public static class ZipHelper
    {
        /// <summary>
        /// Packs the files into a new archive in the temp folder and returns its path.
        /// </summary>
        public static string ZipLogFile(string[] files)
        {
            string zip = Path.Combine(Path.GetTempPath(), "log_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (string file in files.Where(File.Exists))
                {
                    archive.CreateEntryFromFile(file, Path.GetFileName(file));
                }
            }
            return zip;
        }
    }

    /// <summary>
    /// What a crash-report upload carries.
    /// </summary>
    public class UploadEventArgs
    {
        public string FilePath { get; set; }
        public string AppName { get; set; }
        public string ErrorMessage { get; set; }
        public bool AssistLog { get; set; }
        public bool AppXmlLog { get; set; }
        public string AppVersion { get; set; }
        public string BugSplatVersion { get; set; }
    }

    /// <summary>
    /// The partitions whose file systems the library has parsed; none are parsed here.
    /// </summary>
    public static class PartitionHelper
    {
        public static List<PartitionCache> PartitionInfos { get; } = new List<PartitionCache>();
    }

    public class PartitionCache
    {
        public long BufferSize { get; set; }
        public long EstimateDataMemory { get; set; }
        public NtfsCache Ntfs { get; set; }
        public FatCache Fat { get; set; }
        public FatCache Exfat { get; set; }
    }

    public class CacheBuffer
    {
        public long BufferSize { get; set; }
    }

    public class NtfsCache
    {
        public Dictionary<long, CacheBuffer> FileCache { get; } = new Dictionary<long, CacheBuffer>();
        public long EstimateMemory { get; set; }
    }

    public class FatCache
    {
        public Dictionary<long, CacheBuffer> FileSectorCache { get; } = new Dictionary<long, CacheBuffer>();
        public long EstimateMemory { get; set; }
    }
}
