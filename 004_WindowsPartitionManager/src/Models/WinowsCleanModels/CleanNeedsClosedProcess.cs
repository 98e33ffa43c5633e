using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class CleanNeedsClosedProcess
    {
        /// <summary>
        /// The JSON keys "name" and "appIcon" come from the attributes. Renaming the properties
        /// leaves the message format unchanged, but changing the keys breaks matching with the
        /// other process.
        /// </summary>
        private string _processName = string.Empty;
        /// <summary>
        /// 进程名称
        /// </summary>
        [JsonProperty("name")]
        public string ProcessName
        {
            get { return _processName; }
            set { _processName = value; }
        }

        private string _processIocPath = string.Empty;
        /// <summary>
        /// 进程图标路径
        /// </summary>
        [JsonProperty("appIcon")]
        public string ProcessIocPath
        {
            get { return _processIocPath; }
            set { _processIocPath = value; }
        }

        /// <summary>
        /// Asks each running process of this name to close, and ends the ones that do not within five
        /// seconds. A process that has already gone or can't be ended is passed over.
        /// </summary>
        public void CloseProcess()
        {
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(ProcessName)))
            {
                using (process)
                {
                    try
                    {
                        if (!process.CloseMainWindow() || !process.WaitForExit(5000))
                        {
                            process.Kill();
                        }
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception)
                    {
                    }
                }
            }
        }
    }
}
