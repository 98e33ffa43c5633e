/*
 * Carries a single yes-or-no answer for closing processes. Confirm starts as false, so an instance
 * left unset means not confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    /// 发送关闭进程的信息的实体
    /// </summary>
    public class WindowsCleanCheckProcessClsoePipMsgSendInfo
    {
        private bool _confirm = false;
        /// <summary>
        /// 是否确认
        /// </summary>
        public bool Confirm
        {
            get { return _confirm; }
            set { _confirm = value; }
        }
    }
}
