/*
 * Holds process-wide analytics context in static state. The static constructor sets the app id,
 * the title, the three-part entry assembly version, a channel picked from the assembly trademark,
 * an architecture string and a dimension string before any member is used. UpdateGAInfo later
 * refreshes the dimension and, only after a successful registration, copies the registered mail
 * and pid from RegisterHelper. A lazily built single instance exposes the IGABase report methods,
 * whose bodies are empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.ExceptionServices;
using System.Security;

using NLog;

using TS.Base;
using System.Reflection;

namespace WindowsPartitionManager.Helper
{
    public class GAHelper : IGABase
    {
        static readonly ILogger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Pointer width of the running process, 64 or 32, not of the operating system;
        /// GetSystemAndBits reads it.
        /// </summary>
        static readonly int BitLength;
        static readonly object lockObject = new object();
        static GAHelper instance = null;
        public static readonly string AppId;
        public static readonly string AppName;
        public static readonly string Version;
        public static readonly string Channel;
        private static bool sfisRegisterd = false;
        private static string strDimension = null;
        private static string strEmail = null;
        private static int sintPid = 0;
        private static string strSystemAndBits = null;
        static GAHelper()
        {
            BitLength = Environment.Is64BitProcess ? 64 : 32;

            AppId = "YOUR_ANALYTICS_APP_ID";

            AppName = MainAssemblyHelper.Title;
            Version = Assembly.GetEntryAssembly().GetName().Version.ToString(3);
            Channel = string.Empty;

            // Channel is chosen by exact, case-sensitive match on the trademark; any unmatched
            // value, null included, falls to the final branch.
            string currentTrademark = MainAssemblyHelper.Trademark;
            if (currentTrademark == "TRADEMARK_1" || currentTrademark == "TRADEMARK_2")
            {
                Channel = "CHANNEL_1";
            }
            else if (currentTrademark == "TRADEMARK_3")
            {
                Channel = "TRADEMARK_3";
            }
            else if (currentTrademark == "TRADEMARK_4" || currentTrademark == "TRADEMARK_5")
            {
                Channel = "CHANNEL_2";
            }
            else if (currentTrademark == "TRADEMARK_6")
            {
                Channel = "CHANNEL_3";
            }
            else
            {
                Channel = "CHANNEL_2";
            }

            // Must follow the BitLength assignment, which GetSystemAndBits formats; AppName must
            // be set before UpdateDimension, or the dimension holds empty names.
            SystemAndBits = GetSystemAndBits();

            UpdateDimension();
        }

        public static GAHelper Instance
        {
            get
            {
                // Double-checked lock: the outer test skips locking once built, and the inner test
                // stops two threads that both saw null from each creating an instance.
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null)
                            instance = new GAHelper();
                    }
                }
                return instance;
            }
        }

        public static bool IsRegisterd
        {
            get { return sfisRegisterd; }
            private set { sfisRegisterd = value; }
        }

        public static string Dimension
        {
            get { return strDimension; }
            private set { strDimension = value; }
        }

        public static string Mail
        {
            get { return strEmail; }
            private set { strEmail = value; }
        }

        public static int Pid
        {
            get { return sintPid; }
            private set { sintPid = value; }
        }

        public static string SystemAndBits
        {
            get { return strSystemAndBits; }
            private set { strSystemAndBits = value; }
        }

        public static string GetSystemAndBits()
        {
            // The first word comes from the OS and the number from the process, so a 32-bit
            // process on 64-bit Windows gives "x64 32-bit" followed by a null character.
            return string.Format("{0} {1}-bit\0", (Environment.Is64BitOperatingSystem) ? "x64" : "x86", BitLength);
        }

        public static void UpdateDimension()
        {
            strDimension = string.Format("{0},{1},{2}", Environment.OSVersion.Version.ToString(), AppName, AppName);
        }
        public static void UpdateGAInfo()
        {
            // The dimension is refreshed before the registration check, so it changes even when
            // unregistered, while mail and pid keep their earlier values, null and 0 at first.
            strDimension = string.Format("{0},{1},{2}", Environment.OSVersion.Version.ToString(), AppName, AppName);

            if (!RegisterHelper.IsRegisterSuccessed())
                return;

            strEmail = RegisterHelper.GetRegisterMail();

            sintPid = RegisterHelper.GetRegisterPid();
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void SendGAReport(GACategory category, GAction action, string label = "Null")
        {
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void SendMultiGAReport(GACategory category, GAction action, Dictionary<string, string> labels)
        {
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void SendGAReportSync(GACategory category, GAction action, string label = "Null")
        {
        }

        public void SendGAReport(string category, string action, string label = "", bool isAsync = true)
        {
        }

        public void SendGAReport(int pid, string ga3id, string ga4id, string category, string action, string label = "", bool isAsync = true)
        {
        }

        /// <summary>
        /// An event of the entry it was started from, shared with the given cards.
        /// </summary>
        public void SendEvent(string category, string action, string label, string parentId, List<string> shareParents = null)
        {
        }
    }
}
