using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Threading;
using TS.Base;
using TS.Language;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Srvices
{
    /// <summary>
    /// Represents a service that checks whether the environment is located in the Mexico region.
    /// </summary>
    public class CheckEnvIsMexicoRegionSrvice
    {
        /// <summary>
        /// Lazy uses its default thread-safe mode, so one instance is created, on first access to
        /// Instance, even when several threads ask at once.
        /// </summary>
        private static readonly Lazy<CheckEnvIsMexicoRegionSrvice> singleInstance = new Lazy<CheckEnvIsMexicoRegionSrvice>(() => new CheckEnvIsMexicoRegionSrvice());

        /// <summary>
        /// Gets the singleton instance of the <see cref="CheckEnvIsMexicoRegionSrvice"/> class.
        /// </summary>
        public static CheckEnvIsMexicoRegionSrvice Instance => singleInstance.Value;

        /// <summary>
        /// Checks whether the environment is located in the Mexico region.
        /// </summary>
        public void CheckEnvIsMexicoRegion()
        {
            // Array.IndexOf returns -1 when the current country code is absent from the region
            // list; the comparison uses the element type's default equality, so codes must match
            // exactly.
            if (Array.IndexOf(Helper.AppSetting.CommonCmd.GetMexicoRegionCode(), TS.Common.CountryHelper.GetCountryCode()) == -1)
            {
                // Outside the listed regions nothing is logged or shown.
                return;
            }

            // Invoke runs the block synchronously on the UI thread, so the caller waits until the
            // popup call returns; Application.Current must exist at this point.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                string str = Base.StrResource.GetString("DoYouKnowMediaaccess");
                // The click log is written before the popup, tagged with the nullview view type
                // because no specific view is active.
                RegisterAndLogClientProcesser.AppWriteClickLog(3, (int)MainWindow.ViewType.nullview);
                AgentSupportClientProcesser.PopupRecommendMessageCmd(logFlag: 2387, message: str, consoleMessage: "Mexico Region");
            }));
        }
    }
}

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Represents an application migration message to be sent through a local pipe.
    /// </summary>
    public class AppMigrateToLocalPipeMsgSendInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether the file system is NTFS.
        /// </summary>
        [JsonProperty("is_NTFS")]
        public bool Is_NTFS { get; set; } = true;

        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        [JsonProperty("app_name")]
        public string App_name { get; set; }

        /// <summary>
        /// Gets or sets the path of the application.
        /// </summary>
        [JsonProperty("app_path")]
        public string App_path { get; set; }

        /// <summary>
        /// Gets or sets the primary launcher of the application.
        /// </summary>
        [JsonProperty("app_primary_lanucher")]
        public string App_primary_lanucher { get; set; }

        /// <summary>
        /// Gets or sets the path of the application icon.
        /// </summary>
        [JsonProperty("icon_path")]
        public string Icon_path { get; set; }

        /// <summary>
        /// Gets or sets the path for exporting the application.
        /// </summary>
        [JsonProperty("export_path")]
        public string Export_path { set; get; }

        /// <summary>
        /// Gets or sets the installation path for the application registry.
        /// </summary>
        [JsonProperty("reg_install_path")]
        public string Reg_install_path { get; set; }
    }

    /// <summary>
    /// Represents a message received through a pipe when an application migration is occupied.
    /// </summary>
    public class AppMigrateOccupationPipeMsgReceiveInfo
    {
        /// <summary>
        /// Gets or sets the name of the process.
        /// </summary>
        [JsonProperty("process_name")]
        public string Process_Name { get; set; }
    }
}
