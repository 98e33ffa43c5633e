using System;
using System.IO;
using TS.CommonRegister.Model;

namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// Where the program keeps its own files: one folder a product below the user's local
    /// application data.
    /// </summary>
    public class AppStoreInfo
    {
        public static AppStoreInfo Instance { get; } = new AppStoreInfo();

        /// <summary>
        /// The program's folder name below the application data and in feedback folders.
        /// </summary>
        public string FolderName => "WindowsPartitionManager";

        /// <summary>
        /// The path of a file or folder kept for the product; a name without extension is a folder
        /// and its path ends with a separator.
        /// </summary>
        public string GetFileSavePath(string name, SystemType productType)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), FolderName, productType.ToString(), name ?? "");
            return Path.HasExtension(path) ? path : path.TrimEnd('\\') + "\\";
        }

        // Names of the cleanup's feedback files from the hidden string table; no text is decoded here.
        public string R_YJ_KU_SAO_HUI_SHOU_ZHAN_E58_LG15429 => "s15429";

        public string R_YJ_KUAI_SAO_HUI_SHOU_ZHAN_522_RZ46205 => "s46205";

        public string R_YJ_KUAI_SAO_HUI_SHOU_ZHAN_317_M746 => "s746";

        /// <summary>
        /// The hidden string of the key; no text is decoded here, so the key stands for it.
        /// </summary>
        public string GetMLGLSC_840(string key)
        {
            return "s" + key;
        }
    }
}
