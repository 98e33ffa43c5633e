using System;
using System.Threading.Tasks;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class BootHelp
    {
        /// <summary>
        /// Readies the writing of a PE of the kind: the partition helper, which writes it, is
        /// reached, then onInstalled runs on a worker thread, as it waits for the helper.
        /// </summary>
        public static void InstallNextBoot(InstallOSType osType, Action onInstalled)
        {
            Task.Run(() =>
            {
                DebugLog.Instance.WriteLogLine("InstallNextBoot " + osType);
                NamedPipeClient.Instance.CheckExistProcess();
                onInstalled();
            });
        }

        /// <summary>
        /// Clears the stored result of an earlier writing, so it isn't taken for this one's.
        /// </summary>
        public static void ResetBcdConfigData()
        {
            UtilityHelper.RmFile(ConstHelper.ISOBurnConfigResult);
        }
    }
}
