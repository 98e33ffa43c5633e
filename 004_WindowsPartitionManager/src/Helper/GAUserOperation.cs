/*
 * Static classes hold timestamps and a source label for user steps as process-wide state that any
 * caller can set and read, with no locking or call order enforced here. The backup class also
 * turns the span between two times into short text: whole seconds up to one minute, otherwise
 * minutes and seconds joined by a dot.
 */
using System;
using System.Collections.Generic;

namespace WindowsPartitionManager.Helper
{
    public static class GAUserOperation
    {
        public static DateTime StartTime
        {
            get;
            set;
        }
        /// <summary>
        /// Nullable, so null marks a step not yet reached, while StartTime and BuySuccessTime read
        /// as DateTime.MinValue until set.
        /// </summary>
        public static DateTime? BuyTime
        {
            get;
            set;
        }

        public static DateTime BuySuccessTime
        {
            get;
            set;
        }
        public static string RegisterSuccFrom
        {
            get;
            set;
        }
    }
    public static class GAUserBackUpOperation
    {
        /// <summary>
        /// Each backup step time stays null until a caller records it.
        /// </summary>
        public static DateTime? CreateBackupTaskTime
        {
            get;
            set;
        }
        public static DateTime? SelectBackUpTypeTime
        {
            get;
            set;
        }
        public static DateTime? StartBackUpTaskTime
        {
            get;
            set;
        }

        public static void SendConfigTime()
        {
        }
        public static void SendTypeToExcutingTime()
        {
        }
        public static void SendClickImportInRestore(string state, string importFrom, string type, string filePath)
        {
        }
        public static void SendDeleteBackupWork(string taskGuid, bool isDeleteFile)
        {
        }
        public static void SendDeleteBackupFile(string docFile_Guid, bool isDeleteFile)
        {
        }
        public static void SendBackupFinish(string excuteResult, List<Models.FileBackUpPipeFormatInfo> fileFormatInfos, ErrorCode errorCode, long failedFileCount, long totalFileCount, string backUpType, string backup_Time, string backupFilePath)
        {
        }
        public static void SendRestoreFinish(string excuteResult, List<Models.FileBackUpPipeFormatInfo> fileFormatInfos, ErrorCode errorCode, long failedFileCount, long totalFileCount, string backUpType, string backup_Time, string backupFilePath)
        {


        }
        //GA task finish part
        public static void SendBackupFinishOS(ErrorCode errorCode, long size, string time)
        {
        }
        public static void SendBackupFinishPart(ErrorCode errorCode, long size, string time)
        {
        }
        public static void SendBackupFrequency(string backupType, long backupSize)
        {
        }
        /// <summary>
        /// A start later than the end gives a negative span, which the first branch reports as "0".
        /// </summary>
        public static string GetFormattedInterval(DateTime startTime, DateTime endTime)
        {
            TimeSpan timeSpan = (endTime - startTime);
            double totalSeconds = timeSpan.TotalSeconds;
            // Exactly 60 seconds stays on this branch and gives "60", not "1.0".
            if (totalSeconds <= 60)
            {
                // Halves round away from zero, so 12.5 s gives "13".
                int temp = (int)Math.Round(totalSeconds, MidpointRounding.AwayFromZero);
                // A value like -0.4 s already rounds to 0 and passes this check, and either way
                // the result is "0".
                if (temp < 0)
                {
                    return "0";
                }
                return temp.ToString();
            }
            else
            {
                // For example, 125.6 s gives min 2 and sec Math.Round(5.6) = 6, so "2.6".
                int min = (int)Math.Floor((totalSeconds / 60));
                int sec = (int)Math.Round(totalSeconds % 60, MidpointRounding.AwayFromZero);
                // Seconds are not zero-padded, so "1.5" means one minute five seconds and "1.50"
                // means one minute fifty seconds.
                return min + "." + sec;
            }
        }
    }
}
