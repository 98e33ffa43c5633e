/*
 * Forwards the program's logging through one shared instance to the NLog logger that
 * LoggerHelper.Log exposes. Info, Error and Log calls all pass straight on to that logger. Static
 * helpers build the caller's "Type.Method" name and an event tag to put into log lines.
 */
using System;
using TS.Common;
using TS.Base;
using System.Management;
using TS.Language;

namespace WindowsPartitionManager.Helper
{
    public class LogHelper : ILogBase
    {
        /// <summary>
        /// Lock object that serialises the first creation of the shared instance.
        /// </summary>
        private static readonly object syncRoot = new object();
        private static LogHelper instance;

        /// <summary>
        /// "Type.Method" of the method that calls this, for log lines.
        /// </summary>
        public static string GetMethodFullName()
        {
            // StackTrace(1) skips this method's own frame, so frame 0 is the caller: called from
            // Bar in class N.Foo, the result is "N.Foo.Bar". It is empty when no frame is
            // available.
            var method = new System.Diagnostics.StackTrace(1).GetFrame(0)?.GetMethod();
            return method == null ? string.Empty : method.ReflectedType?.FullName + "." + method.Name;
        }

        public static LogHelper Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops
                // two threads that both passed the outer one from each creating an instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new LogHelper();
                        }
                    }
                }
                return LogHelper.instance;
            }
        }
        /// <summary>
        /// content中不可含有格式化数据的关键字
        /// </summary>
        /// <param name="format">输出的内容</param>
        /// <param name="args">内容参数</param>
        public void Info(string format, params object[] args)
        {
            LoggerHelper.Log.Info(format, args);
        }

        /// <summary>
        /// content中不可含有格式化数据的关键字
        /// </summary>
        /// <param name="msg">输出的内容</param>
        /// <param name="ex">异常信息</param>
        [Obsolete]
        public void Error(string msg, Exception ex, LogLevel level = LogLevel.Error)
        {
            // Logs at error level whatever level is passed.
            LoggerHelper.Log.Error(ex, msg);
        }

        [Obsolete]
        public void Error(string msg, Exception ex)
        {
            LoggerHelper.Log.Error(ex, msg);
        }

        public void Log(object msgObj, LogLevel level = LogLevel.Info)
        {
            // Exceptions go to the error level and every other value goes to the info level
            // through ToString, whatever level is passed. A null value is first replaced by the
            // text "null" so that ToString can be called.
            if (msgObj is Exception)
            {
                LoggerHelper.Log.Error(msgObj as Exception);
            }
            else
            {
                if (msgObj == null)
                    msgObj = "null";
                LoggerHelper.Log.Info(msgObj.ToString());
            }
        }

        /// <summary>
        /// The tag a log line of the event kind starts with.
        /// </summary>
        public static string LogEventTypeStr(LogEventType eventType)
        {
            // Enum formatting uses the member name, so a member named Scan gives "[Scan]".
            return $"[{eventType}]";
        }
    }
}
