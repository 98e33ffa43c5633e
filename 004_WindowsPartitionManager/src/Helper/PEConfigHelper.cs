/*
 * Holds PE settings: PEConfigInfo carries four strings (language key, registration ID, tool file
 * name, backup image path), and PEConfigHelper keeps static state (the cached config, config path,
 * two flags and RootPath). Every property setter on the helper is private, so only this class can
 * change that state. The public methods only pass their arguments on to ConfigFileExists,
 * ContainsWindowsSystem, CreateConfigInfo and CreateBackupRestoreConfigInfo and return those
 * results unchanged.
 */
using Newtonsoft.Json;
using System.Windows.Controls;
using NLog;
using System.Windows;
using System.Runtime.Serialization.Json;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// A plain data holder with no validation: each setter stores whatever it is given, null
    /// included.
    /// </summary>
    public class PEConfigInfo
    {
        string _PELanguageKey;
        /// <summary>
        /// 程序对应的语言KEY
        /// </summary>
        public string PELanguageKey
        {
            get { return _PELanguageKey; }
            set { _PELanguageKey = value; }
        }

        string _ID;
        /// <summary>
        /// 软件注册后的ID
        /// </summary>
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        string _GuidFileName;
        /// <summary>
        /// 支持工具PE文件名称
        /// </summary>
        public string GuidFileName
        {
            get { return _GuidFileName; }
            set { _GuidFileName = value; }
        }

        string _BackupFilePath;

        /// <summary>
        /// 对应备份镜像的路径
        /// </summary>
        public string BackupFilePath
        {
            get { return _BackupFilePath; }
            set { _BackupFilePath = value; }
        }
    }
    public static partial class PEConfigHelper
    {

        /// <summary>
        /// pe配置文件
        /// </summary>
        static PEConfigInfo pEConfigCache;

        /// <summary>
        /// Returns the cached instance, which stays null until code inside this class assigns it
        /// through the private setter.
        /// </summary>
        public static PEConfigInfo PEConfig
        {
            get { return pEConfigCache; }
            private set { pEConfigCache = value; }
        }
        static string _ConfigPath;

        /// <summary>
        /// 配置文件路径
        /// </summary>
        public static string ConfigPath
        {
            get { return PEConfigHelper._ConfigPath; }
            private set { PEConfigHelper._ConfigPath = value; }
        }

        /// <summary>
        /// Starts as false, and nothing shown here assigns it, so it keeps that value unless other
        /// code in the class sets it.
        /// </summary>
        static bool _IsPeCopy = false;

        /// <summary>
        /// 当前PE是否为拷贝启动
        /// </summary>
        public static bool IsPeCopy
        {
            get { return PEConfigHelper._IsPeCopy; }
            private set { PEConfigHelper._IsPeCopy = value; }
        }

        static bool _IsRegisterPE = false;

        /// <summary>
        /// 当前PE是否是注册版PE
        /// </summary>
        public static bool IsRegisterPE
        {
            get { return PEConfigHelper._IsRegisterPE; }
            private set { PEConfigHelper._IsRegisterPE = value; }
        }

        /// <summary>
        /// Unlike the properties above, this is a public writable field, so any caller can replace
        /// it at any time.
        /// </summary>
        public static string RootPath = "";

        /// <summary>
        /// Runs once, before the first access to any static member, and sets IsRegisterPE from
        /// GeneralIsPeCopy's result.
        /// </summary>
        static PEConfigHelper()
        {
            IsRegisterPE = GeneralIsPeCopy();
        }

        /// <summary>
        /// 判断软件PE目录当中是否有该文件，用于检测是否是尿盘
        /// </summary>
        /// <returns></returns>
        public static bool CheckIsHaveConfigFile()
        {
            return ConfigFileExists();
        }

        /// <summary>
        /// 判断指定盘符对应的PE是否有指定系统
        /// </summary>
        /// <param name="driveLetter"></param>
        /// <returns></returns>
        public static bool IsContainWindowsSystem(string driveLetter, PEConfigInfo config)
        {
            return ContainsWindowsSystem(driveLetter, config);
        }

        /// <summary>
        /// 更新相关配置
        /// </summary>
        public static PEConfigInfo GeneralConfigInfo(string letter)
        {
            // The returned config is not written into PEConfig here; the caller must keep it.
            return CreateConfigInfo(letter);
        }

        /// <summary>
        /// 获取对应备份或者已经安装的镜像路径
        /// </summary>
        /// <param name="letter">对应盘符</param>
        /// <param name="backup_file_path">已经存在指定的备份镜像路径</param>
        /// <returns></returns>
        public static PEConfigInfo GeneralConfigBackupRestoreInfo(string letter, string backup_file_path)
        {
            // Both arguments are passed through unchanged, and the result is likewise not cached
            // in PEConfig.
            return CreateBackupRestoreConfigInfo(letter, backup_file_path);
        }
    }
}
