using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// What the PE screens share: the main window and its view model, the pages, the links of
    /// the writing work and the program's folders.
    /// </summary>
    public static class GlobalData
    {
        private static MainWindowVM _mainVM;

        /// <summary>
        /// The program's folder, ending with a separator.
        /// </summary>
        public static string AppPath { get; } = AppDomain.CurrentDomain.BaseDirectory;

        public static string ToolsPath { get; } = AppPath + @"tools\";

        public static MainFrame MainWin { get; } = new MainFrame();

        /// <summary>
        /// The main window's view model, unless another was set.
        /// </summary>
        public static MainWindowVM MainVM
        {
            get { return _mainVM ?? MainWindowVM.Instance; }
            set { _mainVM = value; }
        }

        /// <summary>
        /// The screen the PE screens showed last.
        /// </summary>
        public static VMBase CurrPageVM { get; set; }

        /// <summary>
        /// The PE screens that are not shown now.
        /// </summary>
        public static List<IPEPageVM> OtherPageVMs { get; } = new List<IPEPageVM>();

        public static Communicator Communicator { get; } = new Communicator();

        public static OperateResultInfo OperateResult { get; } = new OperateResultInfo();

        public static BarDisplayInfo BarDisInfo { get; } = new BarDisplayInfo();

        /// <summary>
        /// Whether removing BitLocker failed before, and how.
        /// </summary>
        public static Tuple<bool, string> BitLockFailInfo { get; set; } = Tuple.Create(false, (string)null);

        public static ConvertPartitionUIConfig ConvertPartitionUIList { get; set; }

        /// <summary>
        /// Set once a PE image has been written in this run.
        /// </summary>
        public static bool OFonewithLua { get; set; }

        /// <summary>
        /// The version of the machine service; 0 when it is not installed.
        /// </summary>
        public static int LocalMachineServiceVersion { get; set; }

        /// <summary>
        /// The configured download addresses of the PE images.
        /// </summary>
        public static List<PEURLConfig> PEURLConfigList { get; set; } = new List<PEURLConfig>();

        /// <summary>
        /// The PE images of the private cloud, once loaded.
        /// </summary>
        public static ObservableCollection<ISOInfo> PrivateCloudIso { get; set; }

        public class OperateResultInfo
        {
            /// <summary>
            /// How the last operation ended, as the main frame was told.
            /// </summary>
            public OperateType Result { get; set; }
        }
    }
}
