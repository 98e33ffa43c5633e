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
    }
}
