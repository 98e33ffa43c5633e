using System.Windows;
using WindowsPartitionManager.Models;
using static WindowsPartitionManager.Models.RepairOemPointModels.CommunicationClientNotice;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Lets the user confirm a state of the partition repair, then shows the repair view that
    /// follows it.
    /// </summary>
    public static class ViewModelControl
    {
        public static void Control(WaitConfirmDialogInfo info)
        {
            RepairErrorPartitionViewType nextView = info.ConfirmPageType == WaitConfirmDialogInfo.EnumConfirmPageType.RepairProcessSelectedForInitStatus
                ? RepairErrorPartitionViewType.RepairForceWaitConfirmForRunning
                : RepairErrorPartitionViewType.RepairFaile;
            void Confirm()
            {
                IoC.Get<IMessageBoxService>().Show("WaitConfirm_" + info.ConfirmPageType);
                CommunicationClient.Instance.SendRequest(new BaseLibCommunicationSendInfo<NavigateMessage>
                {
                    Request_cmd = (int)LocalCommType.LocalCmdViewSwitchInfo,
                    Data = new NavigateMessage { TargetType = OperateType.RepairErrorPartition, RepairErrorPartitionViewType = nextView }
                });
            }
            if (info.IsSyncCall)
            {
                Application.Current.Dispatcher.Invoke(Confirm);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(Confirm);
            }
        }
    }
}
