/*
 * Carries a list of software names for a process check. Names starts as null, so an unfilled
 * instance holds no list at all.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class WindowsCleanCheckProcessPipMsgSendInfo
    {
        private List<string> _names;
        /// <summary>
        /// 软件名称列表
        /// </summary>
        public List<string> Names
        {
            get { return _names; }
            set { _names = value; }
        }
    }
}
