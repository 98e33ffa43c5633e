using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using TS.Base;

namespace WindowsPartitionManager.Helper
{
    public static partial class PEConfigHelper
    {
        /// <summary>
        /// The file in a PE folder that describes the PE.
        /// </summary>
        private const string ConfigFileName = "PEConfig.json";

        /// <summary>
        /// Reads the program's own PE description. The PE counts as registered only when it carries
        /// a registration id and the registration confirms it.
        /// </summary>
        private static bool GeneralIsPeCopy()
        {
            ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PE", ConfigFileName);
            if (!ConfigFileExists())
            {
                return false;
            }
            PEConfig = JsonConvert.DeserializeObject<PEConfigInfo>(File.ReadAllText(ConfigPath));
            return !string.IsNullOrEmpty(PEConfig?.ID) && RegisterHelper.IsRegisterSuccessed();
        }

        private static bool ConfigFileExists()
        {
            return File.Exists(ConfigPath);
        }

        /// <summary>
        /// Whether Windows is installed on the drive.
        /// </summary>
        private static bool ContainsWindowsSystem(string driveLetter, PEConfigInfo config)
        {
            return File.Exists(Path.Combine(DriveRoot(driveLetter), "Windows", "System32", "ntoskrnl.exe"));
        }

        private static PEConfigInfo CreateConfigInfo(string letter)
        {
            return CreateBackupRestoreConfigInfo(letter, null);
        }

        /// <summary>
        /// Writes the PE description into the drive's PE folder, or without a drive into the
        /// program's own (the one read at start, which PEConfig then holds): the interface language,
        /// the program's registration id, the PE file and the backup the PE restores.
        /// </summary>
        private static PEConfigInfo CreateBackupRestoreConfigInfo(string letter, string backup_file_path)
        {
            var config = new PEConfigInfo
            {
                PELanguageKey = CultureInfo.CurrentUICulture.Name,
                ID = PEConfig?.ID,
                GuidFileName = PEConfig?.GuidFileName,
                BackupFilePath = backup_file_path
            };
            string folder = letter == null ? Path.GetDirectoryName(ConfigPath) : Path.Combine(DriveRoot(letter), "PE");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, ConfigFileName), JsonConvert.SerializeObject(config));
            if (letter == null)
            {
                PEConfig = config;
            }
            return config;
        }

        /// <summary>
        /// "D", "D:" and "D:\" all give "D:\".
        /// </summary>
        internal static string DriveRoot(string letter)
        {
            return letter.TrimEnd('\\', ':') + ":\\";
        }
    }
}
