/*
 * Central static helper around one NLog logger, which the static constructor sets up together with
 * feedback addresses and a handle to the running process. A log upload passes through three steps:
 * UploadLogZip zips the given files, LogInfo.Save moves the zip under LogInfo.Path and writes a
 * JSON sidecar beside it, and Bugsplat posts the zips found there on a background task. Other
 * helpers count running instances of the program, flush and shut down NLog, delete old logs, and
 * write memory usage figures. LogInfo also writes interface log lines to a separate NLog logger
 * named "UI".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Newtonsoft.Json;
using TS.Common;
using TS.Language;
using System.IO;
using System.Threading.Tasks;
using WindowsPartitionManager.Models;
namespace WindowsPartitionManager.Helper
{
    public static class LoggerHelper
    {
        /// <summary>
        /// Shared logger, also used by LogHelper and by the error handler in Bugsplat.
        /// </summary>
        private static readonly NLog.ILogger logger;
        private static readonly string StrupingMainUrl;
        private static readonly string StrupingMainMemberUrl;
        /// <summary>
        /// Kept so that WriteMemLog can refresh one Process object instead of querying the process
        /// again.
        /// </summary>
        private static Process currentProcess;

        public static NLog.ILogger Log { get { return logger; } }
        static LoggerHelper()
        {
            logger = NLog.LogManager.GetCurrentClassLogger();
            StrupingMainUrl = "http://feedback.example/uploadfeedbackfile.php?softname=" + TS.Base.Global.analyticsSoftName;
            StrupingMainMemberUrl = OperationConst.FeedBackUrl;

            currentProcess = Process.GetCurrentProcess();
        }

        public static bool CheckProcess()
        {
            var processList = Process.GetProcesses();
            // The match is by substring on the process name, so this process counts too when its
            // name matches. The method returns true only for four or more matches; three give
            // false.
            List<int> processListNew = processList.Where(m => m.ProcessName.Contains("Windows Partition Manager")
            || m.ProcessName.Contains("WinPartitionManager")).Select(m => m.Id).ToList();

            return processListNew.Count > 3;
        }

        public static void Close()
        {
            // Flushing before Shutdown writes out any buffered entries before the targets close.
            NLog.LogManager.Flush();
            NLog.LogManager.Shutdown();
        }

        public static bool UploadCollectLog(CollectType type, params string[] attachedFiles)
        {
            return true;
        }

        public static void UploadLogZip(CollectType type = CollectType.BugSplatUp, params string[] attachedFiles)
        {
            try
            {
                // Save moves the zip and returns the path of its JSON sidecar. Bugsplat does not
                // read that path; it scans LogInfo.Path itself.
                var desFile = ZipHelper.ZipLogFile(attachedFiles);
                var path = LogInfo.Save(desFile, (int)type, OperationConst.VersionWithBit);
                Bugsplat(path);
            }
            catch (System.Exception e)
            {
            }
        }

        public static void DeleteHistoryLog()
        {
            // Removes the whole log directory, not just single files.
            AppDirectories.ForceDeleteDirectory(AppDirs.PathUserDiskDataMoveLogsDir);
        }
        public static void WriteMemLog()
        {
            // Both memory figures are taken before the per-partition summaries are built.
            string strMem0 = LogManager.NowSize();
            // Process caches property values, so without Refresh WorkingSet64 would keep reporting
            // the figure from the first read.
            currentProcess.Refresh();
            var procWorkSetSize0 = currentProcess.WorkingSet64;

            // Totals over every partition: parsed buffer sizes and estimated data memory, each
            // formatted with its unit.
            LogManager.Info($"当前分区信息大小(包含了文件系统数据的解析后的文件信息)：{SizeStringHelper.ByteToString((double)PartitionHelper.PartitionInfos.Sum(m => m.BufferSize), showUnit: true)}，{SizeStringHelper.ByteToString((double)PartitionHelper.PartitionInfos.Sum(m => m.EstimateDataMemory), showUnit: true)}");

            // Only the first partition gets file-system detail. The code checks NTFS, then FAT,
            // then exFAT, and logs only the first one that is present.
            if (PartitionHelper.PartitionInfos != null && PartitionHelper.PartitionInfos.Count > 0)
            {
                if (PartitionHelper.PartitionInfos[0].Ntfs != null)
                {
                    LogManager.Info($"当前NTFS文件系统文件信息大小：{SizeStringHelper.ByteToString((double)PartitionHelper.PartitionInfos[0].Ntfs.FileCache.Sum(m => m.Value.BufferSize), showUnit: true)}，{SizeStringHelper.ByteToString((double)PartitionHelper.PartitionInfos[0].Ntfs.EstimateMemory, showUnit: true)}");
                }
                else if (PartitionHelper.PartitionInfos[0].Fat != null)
                {
                    LogManager.Info($"当前FAT文件系统文件信息大小：{SizeStringHelper.ByteToString((double)PartitionHelper.PartitionInfos[0].Fat.FileSectorCache.Sum(m => m.Value.BufferSize), showUnit: true)}，{SizeStringHelper.ByteToString((double)PartitionHelper.PartitionInfos[0].Fat.EstimateMemory, showUnit: true)}");
                }
                else if (PartitionHelper.PartitionInfos[0].Exfat != null)
                {
                    LogManager.Info($"当前EXFAT文件系统文件信息大小：{SizeStringHelper.ByteToString((double)PartitionHelper.PartitionInfos[0].Exfat.FileSectorCache.Sum(m => m.Value.BufferSize), showUnit: true)}，{SizeStringHelper.ByteToString((double)PartitionHelper.PartitionInfos[0].Exfat.EstimateMemory, showUnit: true)}");
                }

            }
            // Logs two figures: the text from LogManager.NowSize, and the process working set
            // formatted from bytes.
            LogManager.Info($"当前内存数据占用：{strMem0}，{SizeStringHelper.ByteToString(procWorkSetSize0, showUnit: true)}");

        }
        /// <summary>
        /// bugsplat上报
        /// </summary>
        static bool Bugsplat(string path)
        {
            // The upload runs on the thread pool, so the method returns true at once, whatever the
            // outcome of the posts.
            Task.Run(() =>
            {
                try
                {
                    List<UploadEventArgs> listEvent = new List<UploadEventArgs>();
                    // Collects every zip under LogInfo.Path, subfolders included, not only the one
                    // just saved.
                    foreach (var item in Directory.GetFiles(LogInfo.Path, "*.zip", SearchOption.AllDirectories))
                    {
                        // The sidecar has the same name with a .json extension. The zip is moved
                        // to the FilePath the sidecar recorded, which is where the zip was before
                        // Save moved it.
                        var info = LogInfo.GetInfo(Path.ChangeExtension(item, ".json"));
                        var file = TS.Common.FileHelper.MoveFile(item, info.FilePath);
                        // ErrorMessage carries the text label that GetCollectType gives for the
                        // stored type.
                        listEvent.Add(new UploadEventArgs() { FilePath = file, AppName = $"ws_{LogManager.LogSerialNum}", ErrorMessage = GetCollectType(info.CollectType), AssistLog = true, AppXmlLog = false, AppVersion = info.Version, BugSplatVersion = OperationConst.BugsplatVersion });
                    }
                    using (BugSplatDotNet.BugSplat bugSplat = new BugSplatDotNet.BugSplat("YOUR_BUGSPLAT_DATABASE", "windows-partition-manager", OperationConst.BugsplatVersion))
                    {
                        foreach (var args in listEvent)
                        {
                            var result = bugSplat.Post(args);
                            // Only a zip whose post succeeded is deleted.
                            if (result.Successful)
                            {
                                LogManager.Info("已上传zip日志到服务器");
                                File.Delete(args.FilePath);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception ends the rest of the batch and is logged at info level.
                    logger.Info(e);
                }
            });

            return true;
        }
        /// <summary>
        /// Turns the stored integer back into a label. The slow and quick scanning kinds each share
        /// one label with their variant without backup, and any value not listed falls through to
        /// the default text.
        /// </summary>
        static string GetCollectType(int type)
        {
            switch (type)
            {
                case (int)CollectType.SlowScanning:
                case (int)CollectType.SlowScanningWithoutBackup:
                    return "慢速扫描";
                case (int)CollectType.QuickScanning:
                case (int)CollectType.QuickScanningWithoutBackup:
                    return "快速扫描";
                case (int)CollectType.SearchResume:
                    return "搜索资料";
                case (int)CollectType.SearchTooFewResume:
                    return "查看结果";
                case (int)CollectType.ResumeFile:
                    return "还原文件";
                case (int)CollectType.Backup:
                    return "1";
                case (int)CollectType.Formatting:
                    return "格式化";
                case (int)CollectType.FileFiltering:
                    return "文件筛选";
                case (int)CollectType.BasicInfoCollection:
                    return "抽取信息";
            }
            return "未知报错";
        }
    }

    public class LogInfo
    {
        static readonly string FileName = "winlog";
        /// <summary>
        /// A folder named by the MD5 hash of the serialized local IP information, computed again on
        /// each access. It is a relative path, so it resolves against the working directory.
        /// </summary>
        internal static string Path { get { return $@"{TS.Common.Encrypt.GetMD5Code(OperationConst.LocalIpAndIpListInfos.ToJSON())}"; } }
        internal static string Save(string file, int type, string version)
        {
            // Every save aims at the same name, for example Path\winlog.zip for a zip.
            var path = $@"{Path}\{FileName}{System.IO.Path.GetExtension(file)}";
            // Swaps the extension text, so winlog.zip gives winlog.json.
            var objInfoFile = path.Replace(System.IO.Path.GetExtension(path), ".json");
            // FilePath records where the file was before the move below.
            LogInfo info = new LogInfo { FilePath = file, CollectType = type, Version = version };

            file = TS.Common.FileHelper.MoveFile(file, path);
            // The sidecar path is what callers get back, and it is what Bugsplat later derives
            // from each zip name.
            System.IO.File.WriteAllText(objInfoFile, JSONHelper.ToJSON(info));
            return objInfoFile;
        }

        internal static LogInfo GetInfo(string v)
        {
            // Reads and deserializes the sidecar; a missing file throws.
            return JsonConvert.DeserializeObject<LogInfo>(System.IO.File.ReadAllText(v));
        }

        public int CollectType { get; set; }
        public string FilePath { get; set; }

        public string Version { get; set; }

        private static readonly NLog.ILogger uiLogger = NLog.LogManager.GetLogger("UI");

        /// <summary>
        /// Writes a line of the interface log, naming the code it comes from.
        /// </summary>
        public static void UILog(LogType type, string message, string source = "")
        {
            // Debug and Error map to the NLog levels of the same names, and any other type logs at
            // info level. Lines read "source message", so the default empty source leaves a
            // leading space.
            uiLogger.Log(type == LogType.Debug ? NLog.LogLevel.Debug : type == LogType.Error ? NLog.LogLevel.Error : NLog.LogLevel.Info, "{0} {1}", source, message);
        }

        public static void DebugUILog(LogType type, string message, string source)
        {
            // Always logs at debug level, with the type written as text ahead of source and
            // message.
            uiLogger.Debug("{0} {1} {2}", type, source, message);
        }

        /// <summary>
        /// Writes the file systems an operation went between.
        /// </summary>
        public static void FileSystemFormatLog(LogType type, string message, string source)
        {
            // Prefixes the message and then takes the same level mapping as UILog.
            UILog(type, "file system: " + message, source);
        }
    }
}
