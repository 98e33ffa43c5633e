/*
 * Bundles the inputs for one operation on an image file: its location, where to extract it, where
 * the 7z tool is, whether extraction is needed, and a flag value.
 */
using System;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.NamePipBaseModels
{
    public class WindowsUpgradeOperateMsgSendInfo
    {
        public WindowsUpgradeOperateMsgSendInfo()
        {
            // Flags starts at 1 instead of the int default of 0, so a sender that never sets it
            // still passes 1. NeedUnzip gets no such default and starts at 0, which means no
            // extraction.
            Flags = 1;
        }

        private string _IsoPath;
        /// <summary>
        /// iso文件路径
        /// </summary>
        public string IsoPath { get { return _IsoPath; } set { _IsoPath = value; } }


        private string _UnZipPath;
        /// <summary>
        /// iso解压路径
        /// </summary>
        public string UnZipPath { get { return _UnZipPath; } set { _UnZipPath = value; } }


        private string _Path7z;
        /// <summary>
        /// 7z位置
        /// </summary>
        public string Path7z { get { return _Path7z; } set { _Path7z = value; } }

        private int _NeedUnzip;
        /// <summary>
        /// 是否需要7z解压（0不需要）
        /// </summary>
        public int NeedUnzip { get { return _NeedUnzip; } set { _NeedUnzip = value; } }

        private int _Flags;
        /// <summary>
        /// 标记参数
        /// </summary>
        public int Flags { get { return _Flags; } set { _Flags = value; } }
    }
}
