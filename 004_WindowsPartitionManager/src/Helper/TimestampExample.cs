/*
 * Console demonstrations of the conversions in TimestampHelper, split into two static methods that
 * share no state and return nothing. DemonstrateUsage takes one fixed seconds value and its
 * milliseconds twin through conversion, formatting, validity checks and comparison, then
 * round-trips the current UTC time through Windows file time. PracticalUsageExamples shows how
 * local time, UTC and Unix values have to be converted before the helper accepts them.
 */
using System;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// TimestampHelper使用示例
    /// 展示如何正确使用时间戳处理功能
    /// </summary>
    public static class TimestampExample
    {
        /// <summary>
        /// 演示TimestampHelper的各种用法
        /// </summary>
        public static void DemonstrateUsage()
        {
            // 1. Unix秒级时间戳转换
            long unixSeconds = 1728468165; // 2024-10-09 10:02:45 UTC
            // UnixSecondsToDateTime returns a UTC-kind value, so the first line prints UTC and the
            // next one converts to local time for contrast.
            DateTime dtFromSeconds = TimestampHelper.UnixSecondsToDateTime(unixSeconds);
            Console.WriteLine($"Unix秒级时间戳 {unixSeconds} 转换为DateTime: {dtFromSeconds:yyyy-MM-dd HH:mm:ss} (UTC)");
            Console.WriteLine($"本地时间差: {dtFromSeconds.ToLocalTime():yyyy-MM-dd HH:mm:ss}");

            // 2. Unix毫秒级时间戳转换
            long unixMilliseconds = 1728468165000; // 相同时间的毫秒级表示
            // This is the same instant at millisecond scale: 1728468165000 / 1000 = 1728468165, so
            // both conversions yield the same DateTime.
            DateTime dtFromMilliseconds = TimestampHelper.UnixMillisecondsToDateTime(unixMilliseconds);
            Console.WriteLine($"Unix毫秒级时间戳 {unixMilliseconds} 转换为DateTime: {dtFromMilliseconds:yyyy-MM-dd HH:mm:ss.fff} (UTC)");

            // 3. 从DateTime获取时间戳
            DateTime currentTime = DateTime.UtcNow;
            // currentTime comes from DateTime.UtcNow, so its Kind is Utc and passes the helper's
            // Kind check; a DateTime.Now value would throw ArgumentException here.
            long secondsTimestamp = TimestampHelper.DateTimeToUnixSeconds(currentTime);
            long millisecondsTimestamp = TimestampHelper.DateTimeToUnixMilliseconds(currentTime);
            Console.WriteLine($"当前时间 {currentTime:yyyy-MM-dd HH:mm:ss} 的Unix秒级时间戳: {secondsTimestamp}");
            Console.WriteLine($"当前时间 {currentTime:yyyy-MM-dd HH:mm:ss} 的Unix毫秒级时间戳: {millisecondsTimestamp}");

            // 4. 格式化时间戳为可读字符串
            string formatted = TimestampHelper.FormatTimestamp(unixSeconds);
            Console.WriteLine($"Unix时间戳 {unixSeconds} 格式化为本地时间: {formatted}");

            // The true flag makes FormatTimestamp read the value as milliseconds; without it
            // 1728468165000 would be read as seconds, far beyond DateTime's range, and the
            // conversion would fail.
            string formattedWithMs = TimestampHelper.FormatTimestamp(unixMilliseconds, "yyyy-MM-dd HH:mm:ss.fff", true);
            Console.WriteLine($"Unix毫秒级时间戳 {unixMilliseconds} 格式化为本地时间: {formattedWithMs}");

            // 5. 验证时间戳是否有效
            Console.WriteLine($"Unix秒级时间戳 {unixSeconds} 是有效的吗: {TimestampHelper.IsValidTimestamp(unixSeconds)}");
            // The millisecond flag is needed here too; IsValidTimestamp answers false instead of
            // throwing when the value cannot be converted.
            Console.WriteLine($"Unix毫秒级时间戳 {unixMilliseconds} 是有效的吗: {TimestampHelper.IsValidTimestamp(unixMilliseconds, true)}");

            // 6. 比较两个时间戳
            int compareResult = TimestampHelper.CompareTimestamps(unixSeconds, TimestampHelper.GetCurrentUnixSeconds() - 86400); // 与24小时前比较
            // Only the sign of compareResult matters: it is negative when the fixed value is
            // earlier than one day (86400 seconds) before now.
            Console.WriteLine($"Unix时间戳 {unixSeconds} 与24小时前的比较结果: {compareResult}");

            // 7. Windows文件时间转换
            long fileTime = currentTime.ToFileTimeUtc();
            // ToFileTimeUtc counts 100-nanosecond units from 1601, the same unit
            // FileTimeToDateTime adds back to its 1601 epoch, so the printed value matches
            // currentTime.
            DateTime dtFromFileTime = TimestampHelper.FileTimeToDateTime(fileTime);
            Console.WriteLine($"Windows文件时间 {fileTime} 转换为DateTime: {dtFromFileTime:yyyy-MM-dd HH:mm:ss} (UTC)");
        }

        /// <summary>
        /// 示例：常见业务场景的时间戳处理
        /// </summary>
        public static void PracticalUsageExamples()
        {
            // 场景1: API响应中的时间戳处理
            var apiResponse = new {
                timestamp = TimestampHelper.GetCurrentUnixMilliseconds(),
                localTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };

            // The anonymous object's timestamp is a UTC millisecond count, and the conversion
            // returns a UTC DateTime, which is why ToLocalTime is applied before printing.
            DateTime responseTime = TimestampHelper.UnixMillisecondsToDateTime(apiResponse.timestamp);
            Console.WriteLine($"API响应时间: {responseTime.ToLocalTime():yyyy-MM-dd HH:mm:ss}");

            // 场景2: 将本地时间转换为时间戳（用于比较）
            DateTime localTime = DateTime.Now;
            // ToUniversalTime yields a Utc-kind value; passing localTime directly to
            // DateTimeToUnixSeconds would throw, because its Kind is Local.
            DateTime utcTime = localTime.ToUniversalTime();
            long timestamp = TimestampHelper.DateTimeToUnixSeconds(utcTime);
            
            Console.WriteLine($"本地时间: {localTime:yyyy-MM-dd HH:mm:ss}");
            Console.WriteLine($"UTC时间: {utcTime:yyyy-MM-dd HH:mm:ss}");
            Console.WriteLine($"转换为时间戳: {timestamp}");

            // 场景3: 比较两个记录的时间
            long recordTimestamp1 = 1728468100; // 假设记录A的时间戳
            long recordTimestamp2 = 1728468200; // 假设记录B的时间戳
            
            DateTime recordTime1 = TimestampHelper.UnixSecondsToDateTime(recordTimestamp1);
            DateTime recordTime2 = TimestampHelper.UnixSecondsToDateTime(recordTimestamp2);
            
            Console.WriteLine($"记录A时间: {recordTime1.ToLocalTime():yyyy-MM-dd HH:mm:ss}");
            Console.WriteLine($"记录B时间: {recordTime2.ToLocalTime():yyyy-MM-dd HH:mm:ss}");
            // Subtracting the two DateTimes gives a TimeSpan; 1728468200 − 1728468100 = 100, so
            // this prints 100 seconds.
            Console.WriteLine($"时间差: {(recordTime2 - recordTime1).TotalSeconds}秒");
        }
    }
}
