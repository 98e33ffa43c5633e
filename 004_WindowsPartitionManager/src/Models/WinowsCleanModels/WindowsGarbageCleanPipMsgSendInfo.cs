/*
 * Carries a list of paths to clean and an Is_final flag. Paths starts as null and Is_final as
 * false, so only a message explicitly marked counts as final.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    /// 发送清理信息的实体
    /// </summary>
    public class WindowsGarbageCleanPipMsgSendInfo
    {
        private List<string> _paths;
        /// <summary>
        /// 清理路径
        /// </summary>
        public List<string> Paths
        {
            get { return _paths; }
            set { _paths = value; }
        }

        private bool _final = false;
        public bool Is_final
        {
            get { return _final; }
            set { _final = value; }
        }
    }
}
