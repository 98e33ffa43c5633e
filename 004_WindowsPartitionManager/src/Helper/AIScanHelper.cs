/*
 * Keeps only static state for an AI scan, shared process-wide: a lock object, an availability flag
 * that starts true, a process handle, a result path and an optional start time.
 */
using NLog;
using System;
using WindowsPartitionManager.ViewModels;
using System.Windows;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;
using TSEmbeddedPurchase;

namespace WindowsPartitionManager.Helper {
    public class AIScanHelper {
        static NLog.ILogger logger = LogManager.GetCurrentClassLogger();
        static readonly object syncLock = new object();
        static bool isAIScanAvailable = true;
        static ProcessEx aiScanProcess;
        static readonly string resultFilePath;
        static DateTime? scanStartTime;
        /// <summary>
        /// Nullable, so null can stand apart from an explicit true or false.
        /// </summary>
        public static bool? IsRegister;
    }
}
