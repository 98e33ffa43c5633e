using System.Windows;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Why the PE work failed last, reported to the user and the log.
    /// </summary>
    public class FailInformation
    {
        public static FailInformation Instance { get; } = new FailInformation();

        public FuncType CurrFunType { get; set; }

        public FailInfo CurrFailInfo { get; } = new FailInfo();

        /// <summary>
        /// The install location type of this copy; none is set here.
        /// </summary>
        public string LocationTypeStr { get; set; } = string.Empty;

        /// <summary>
        /// The writing failed.
        /// </summary>
        public void BurnFailFinish(ErrorCode errorCode)
        {
            Report(errorCode, errorCode.ToString());
        }

        /// <summary>
        /// The writing could not start; the level says how, the guid names the volume concerned.
        /// </summary>
        public void BurnNoReadyFinish(ErrorCode errorCode, FailCommLevelType level, string guid = null)
        {
            Report(errorCode, $"{errorCode} ({level}) {guid}");
        }

        /// <summary>
        /// The repair information could not be asked for.
        /// </summary>
        public void RepairRecovery()
        {
            Report(ErrorCode.SendMsgFailed, nameof(RepairRecovery) + ": " + ErrorCode.SendMsgFailed);
        }

        private void Report(ErrorCode errorCode, string text)
        {
            CurrFailInfo.ErrorCode = errorCode;
            Common.LogManager.CommonLogger.Error($"{CurrFunType}: {text}");
            Application.Current?.Dispatcher.Invoke(() => DialogHelper.ShowDialog(text, "OK", null, MessageIcon.Error));
        }

        public class FailInfo
        {
            public FuncType FuncType { get; set; }

            public ErrorCode ErrorCode { get; set; }
        }
    }
}
