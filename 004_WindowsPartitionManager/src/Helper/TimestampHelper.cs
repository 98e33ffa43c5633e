/*
 * Converts between DateTime and integer time counts: Unix seconds, Unix milliseconds (also exposed
 * under JavaScript names) and Windows file time. Each count is an offset from one of two UTC epoch
 * fields. Conversions to DateTime therefore return UTC values, and conversions from DateTime
 * reject any value whose Kind is not Utc. The formatting, validation, comparison and current-time
 * methods do no arithmetic of their own; they route through the basic seconds and milliseconds
 * conversions.
 */
using System;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// 时间戳处理帮助类
    /// 支持Unix时间戳（秒级和毫秒级）与DateTime之间的转换
    /// </summary>
    public static class TimestampHelper
    {
        /// <summary>
        /// Unix时间戳起始时间（1970年1月1日 00:00:00 UTC）
        /// </summary>
        public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        
        /// <summary>
        /// Windows文件时间起始时间（1601年1月1日 00:00:00 UTC）
        /// </summary>
        private static readonly DateTime FileTimeEpoch = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 将Unix时间戳（秒级）转换为DateTime
        /// </summary>
        /// <param name="timestamp">Unix时间戳（秒）</param>
        /// <returns>转换后的DateTime对象（UTC时间）</returns>
        /// <exception cref="ArgumentException">当时间戳值过大时抛出</exception>
        public static DateTime UnixSecondsToDateTime(long timestamp)
        {
            // An OverflowException from the addition is rewrapped as ArgumentException, with the
            // input value in the message and the original as InnerException; negative values give
            // instants before the epoch.
            try
            {
                return UnixEpoch.AddSeconds(timestamp);
            }
            catch (OverflowException ex)
            {
                throw new ArgumentException($"时间戳值过大，无法转换为DateTime: {timestamp}", ex);
            }
        }

        /// <summary>
        /// 将Unix时间戳（毫秒级）转换为DateTime
        /// </summary>
        /// <param name="timestamp">Unix时间戳（毫秒）</param>
        /// <returns>转换后的DateTime对象（UTC时间）</returns>
        /// <exception cref="ArgumentException">当时间戳值过大时抛出</exception>
        public static DateTime UnixMillisecondsToDateTime(long timestamp)
        {
            // This follows the same pattern at millisecond scale: 1500 yields the epoch plus 1.5
            // seconds.
            try
            {
                return UnixEpoch.AddMilliseconds(timestamp);
            }
            catch (OverflowException ex)
            {
                throw new ArgumentException($"时间戳值过大，无法转换为DateTime: {timestamp}", ex);
            }
        }

        /// <summary>
        /// 将DateTime转换为Unix时间戳（秒级）
        /// </summary>
        /// <param name="dateTime">要转换的DateTime对象</param>
        /// <returns>Unix时间戳（秒）</returns>
        /// <exception cref="ArgumentException">当DateTime Kind不是UTC时抛出</exception>
        public static long DateTimeToUnixSeconds(DateTime dateTime)
        {
            if (dateTime.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("DateTime必须为UTC时间，请使用DateTime.ToUniversalTime()转换");
            }
            
            // DateTime subtraction compares ticks and ignores Kind, which is why the Kind check
            // above is required: a Local value would be off by the UTC offset.
            var timeSpan = dateTime - UnixEpoch;
            // The cast truncates toward zero, so 1.9 seconds after the epoch becomes 1 and 1.9
            // seconds before it becomes -1.
            return (long)timeSpan.TotalSeconds;
        }

        /// <summary>
        /// 将DateTime转换为Unix时间戳（毫秒级）
        /// </summary>
        /// <param name="dateTime">要转换的DateTime对象</param>
        /// <returns>Unix时间戳（毫秒）</returns>
        /// <exception cref="ArgumentException">当DateTime Kind不是UTC时抛出</exception>
        public static long DateTimeToUnixMilliseconds(DateTime dateTime)
        {
            if (dateTime.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("DateTime必须为UTC时间，请使用DateTime.ToUniversalTime()转换");
            }
            
            var timeSpan = dateTime - UnixEpoch;
            // Sub-millisecond ticks are truncated the same way: 15000 ticks (1.5 ms) after the
            // epoch returns 1.
            return (long)timeSpan.TotalMilliseconds;
        }

        /// <summary>
        /// 将Windows文件时间（100纳秒精度，1601年起）转换为DateTime
        /// </summary>
        /// <param name="fileTime">Windows文件时间</param>
        /// <returns>转换后的DateTime对象（UTC时间）</returns>
        public static DateTime FileTimeToDateTime(long fileTime)
        {
            // A file time already counts 100-nanosecond units, the same size as a DateTime tick,
            // so it is added directly; a result outside DateTime's range makes AddTicks throw, and
            // that exception is not caught here.
            return FileTimeEpoch.AddTicks(fileTime);
        }

        /// <summary>
        /// 将DateTime转换为Windows文件时间
        /// </summary>
        /// <param name="dateTime">要转换的DateTime对象</param>
        /// <returns>Windows文件时间</returns>
        /// <exception cref="ArgumentException">当DateTime Kind不是UTC时抛出</exception>
        public static long DateTimeToFileTime(DateTime dateTime)
        {
            if (dateTime.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("DateTime必须为UTC时间，请使用DateTime.ToUniversalTime()转换");
            }
            
            // The tick count of the difference from 1601 is the file time; instants earlier than
            // 1601 give a negative result rather than an error.
            return (dateTime - FileTimeEpoch).Ticks;
        }

        /// <summary>
        /// 将JavaScript时间戳（毫秒级）转换为DateTime
        /// </summary>
        /// <param name="timestamp">JavaScript时间戳（毫秒）</param>
        /// <returns>转换后的DateTime对象（UTC时间）</returns>
        public static DateTime JavaScriptTimestampToDateTime(long timestamp)
        {
            // JavaScript timestamps are milliseconds since the Unix epoch, so both JavaScript
            // methods delegate unchanged and share the same error behavior.
            return UnixMillisecondsToDateTime(timestamp);
        }

        /// <summary>
        /// 将DateTime转换为JavaScript时间戳（毫秒级）
        /// </summary>
        /// <param name="dateTime">要转换的DateTime对象</param>
        /// <returns>JavaScript时间戳（毫秒）</returns>
        public static long DateTimeToJavaScriptTimestamp(DateTime dateTime)
        {
            return DateTimeToUnixMilliseconds(dateTime);
        }

        /// <summary>
        /// 获取当前Unix时间戳（秒级）
        /// </summary>
        /// <returns>当前Unix时间戳（秒）</returns>
        public static long GetCurrentUnixSeconds()
        {
            // DateTime.UtcNow has Kind Utc, so the callee's Kind check always passes for the
            // current-time methods.
            return DateTimeToUnixSeconds(DateTime.UtcNow);
        }

        /// <summary>
        /// 获取当前Unix时间戳（毫秒级）
        /// </summary>
        /// <returns>当前Unix时间戳（毫秒）</returns>
        public static long GetCurrentUnixMilliseconds()
        {
            return DateTimeToUnixMilliseconds(DateTime.UtcNow);
        }

        /// <summary>
        /// 获取当前JavaScript时间戳（毫秒级）
        /// </summary>
        /// <returns>当前JavaScript时间戳（毫秒）</returns>
        public static long GetCurrentJavaScriptTimestamp()
        {
            return DateTimeToJavaScriptTimestamp(DateTime.UtcNow);
        }

        /// <summary>
        /// 格式化时间戳为指定格式的字符串
        /// </summary>
        /// <param name="timestamp">时间戳值</param>
        /// <param name="format">日期格式字符串</param>
        /// <param name="isMilliseconds">是否为毫秒级时间戳</param>
        /// <returns>格式化后的时间字符串</returns>
        public static string FormatTimestamp(long timestamp, string format = "yyyy-MM-dd HH:mm:ss", bool isMilliseconds = false)
        {
            // isMilliseconds only selects the scale; a millisecond value passed with the default
            // false is read as seconds.
            var dateTime = isMilliseconds ? UnixMillisecondsToDateTime(timestamp) : UnixSecondsToDateTime(timestamp);
            // The output is in the machine's local time zone, not UTC, and the format string
            // follows DateTime.ToString rules, so an invalid format throws FormatException.
            return dateTime.ToLocalTime().ToString(format);
        }

        /// <summary>
        /// 检查时间戳是否有效（在1970-2100年范围内）
        /// </summary>
        /// <param name="timestamp">时间戳值</param>
        /// <param name="isMilliseconds">是否为毫秒级时间戳</param>
        /// <returns>时间戳是否有效</returns>
        public static bool IsValidTimestamp(long timestamp, bool isMilliseconds = false)
        {
            try
            {
                // Any exception from the conversion is caught below and reported as false;
                // otherwise a value counts as valid only from the epoch through the end of 2100,
                // so negative timestamps are invalid.
                var dateTime = isMilliseconds ? UnixMillisecondsToDateTime(timestamp) : UnixSecondsToDateTime(timestamp);
                // 只在指定范围内检查日期是否有效
                return dateTime >= UnixEpoch && dateTime <= new DateTime(2100, 12, 31, 23, 59, 59, DateTimeKind.Utc);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 比较两个时间戳的先后
        /// </summary>
        /// <param name="timestamp1">第一个时间戳</param>
        /// <param name="timestamp2">第二个时间戳</param>
        /// <param name="isMilliseconds">是否为毫秒级时间戳</param>
        /// <returns>小于0表示第一个较早，0表示相同，大于0表示第一个较晚</returns>
        public static int CompareTimestamps(long timestamp1, long timestamp2, bool isMilliseconds = false)
        {
            // Both values are read at the same scale, so mixing a seconds value with a
            // milliseconds value orders them meaninglessly; unlike IsValidTimestamp, conversion
            // errors propagate to the caller.
            var dt1 = isMilliseconds ? UnixMillisecondsToDateTime(timestamp1) : UnixSecondsToDateTime(timestamp1);
            var dt2 = isMilliseconds ? UnixMillisecondsToDateTime(timestamp2) : UnixSecondsToDateTime(timestamp2);
            // DateTime.CompareTo reports only the direction: comparing 100 with 200 gives a
            // negative result.
            return dt1.CompareTo(dt2);
        }
    }
}
