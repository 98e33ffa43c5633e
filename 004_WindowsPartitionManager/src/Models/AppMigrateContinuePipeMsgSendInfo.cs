using Newtonsoft.Json;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Represents the information sent through a pipe for continuation of app migration.
    /// </summary>
    public class AppMigrateContinuePipeMsgSendInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether the app is a kell process.
        /// </summary>
        [JsonProperty("is_kell_process")]
        public bool Is_kell_process { get; set; } = true;
    }

    /// <summary>
    /// Represents the progress information of an app migration operation received through a pipe.
    /// </summary>
    public class AppMigrateProgressPipeMsgReceiveInfo
    {
        /// <summary>
        /// Gets or sets the name of the app.
        /// </summary>
        [JsonProperty("appName")]
        public string App_Name { get; set; }

        /// <summary>
        /// Gets or sets the number of bytes copied during the migration process.
        /// </summary>
        [JsonProperty("copiedBytes")]
        public ulong CopiedBytes { get; set; }

        /// <summary>
        /// Gets or sets the total size in bytes of the app being migrated.
        /// </summary>
        [JsonProperty("totalBytes")]
        public ulong TotalBytes { get; set; }
    }

    /// <summary>
    /// Represents a message received through a pipe when a Windows app migration fails.
    /// </summary>
    public class MigrateWinAppFailMsgReceiveInfo
    {
        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        [JsonProperty("app_name")]
        public string App_Nmae { get; set; }

        /// <summary>
        /// Gets or sets the error code indicating the execution status.
        /// </summary>
        [JsonProperty("error_code")]
        public ErrorCode Execute_Code { get; set; }

        /// <summary>
        /// Gets or sets the path of the application icon.
        /// </summary>
        [JsonProperty("icon_path")]
        public string App_Icon_path { get; set; }

        /// <summary>
        /// Gets or sets the new export path for the migrated application.
        /// </summary>
        [JsonProperty("export_path")]
        public string New_Export_Path { get; set; }
    }
}
