/*
 * Represents one installed application read from JSON, with each property mapped to its JSON key,
 * plus a checked flag for a selection list. A tick is accepted only when the install folder, the
 * real file or the launcher file still exists on disk. Otherwise a localized message box is shown
 * and the flag keeps its old value.
 */
using Newtonsoft.Json;
using System.IO;
using TS.Language;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    public class WindowsAppInfo : ObservableObject
    {
        #region 变量定义

        private string app_Name;
        private long app_Size;
        private string app_Install_Date;
        private string app_Primary_Lanucher;
        private string app_RegInstall_Path;
        private string app_RealFile_Path;
        private string app_Iocn;

        //是否勾选=======================
        private bool isChecked;

        #endregion 变量定义

        #region 公共属性
        [JsonProperty("name")]
        public string App_Name { get => app_Name; set => app_Name = value; }

        /// <summary>
        /// The size is read from the JSON key appSize as a long.
        /// </summary>
        [JsonProperty("appSize")]
        public long App_Size { get => app_Size; set => app_Size = value; }

        [JsonProperty("installDate")]
        public string App_Install_Date { get => app_Install_Date; set => app_Install_Date = value; }

        [JsonProperty("lanucher")]
        public string App_Primary_Lanucher { get => app_Primary_Lanucher; set => app_Primary_Lanucher = value; }

        [JsonProperty("icon")]
        public string App_Iocn { get => app_Iocn; set => app_Iocn = value; }

        [JsonProperty("regInstallPath")]
        public string App_RegInstall_Path { get => app_RegInstall_Path; set => app_RegInstall_Path = value; }

        [JsonProperty("realFilePath")]
        public string App_RealFile_Path { get => app_RealFile_Path; set => app_RealFile_Path = value; }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                // Unticking always passes, because the check fails only when value is true and all
                // three paths are missing. For example, a null or deleted folder with both files
                // gone shows the message. A null path counts as missing.
                if (!Directory.Exists(App_RegInstall_Path)
                    && !File.Exists(App_RealFile_Path)
                    && !File.Exists(App_Primary_Lanucher)
                    && value)
                {
                    // The rejected tick leaves isChecked unchanged; the change raised below puts a
                    // bound checkbox back to unticked.
                    MyMessageBox.Show(LangKeys.WindowsAppNotExist.ToLangKeyValue());
                }
                else
                {
                    isChecked = value;
                }
                // Raised on every set, accepted or not, so the view always reads back the stored
                // value.
                RaisePropertyChanged();
            }
        }
        #endregion 公共属性
    }
}
