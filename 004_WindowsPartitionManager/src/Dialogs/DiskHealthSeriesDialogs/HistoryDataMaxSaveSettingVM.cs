using System;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// 磁盘健康历史数据设置最大保存数量的模型视图
    /// </summary>
    public class HistoryDataMaxSaveSettingVM : VMBase
    {
        /// <summary>
        /// Data type handed in by the constructor, so the saved limit applies to only this kind of
        /// disk-health history.
        /// </summary>
        private HealthDataType _dataType;
        private int _maxCount;
        private bool _canSaveData;
        private string _maxSaveCountText;

        /// <summary>
        /// 磁盘健康历史数据设置最大保存数量的模型视图
        /// </summary>
        /// <param name="maxCount">原来的最大保存数量</param>
        /// <param name="dataType">磁盘健康历史数据的类型</param>
        public HistoryDataMaxSaveSettingVM(int maxCount, HealthDataType dataType)
        {
        }

        /// <summary>
        /// 响应视图是否关闭
        /// </summary>
        public event EventHandler<bool> CloseRequested;

        /// <summary>
        /// 获取或设置 一个值 用于表示当前是否可以保存
        /// </summary>
        public bool CanSaveData
        {
            // The getter always returns true, so the save command stays enabled whatever value was
            // last assigned.
            get => true;
            set
            {
            }
        }

        /// <summary>
        /// 获取或设置 一个值 用于表示要设置的最大保存数量
        /// </summary>
        public string MaxSaveCountText
        {
            // Returns null, so a bound text box shows empty text until a value is set.
            get => default;
            set
            {
            }
        }

        /// <summary>
        /// 执行关闭视图命令
        /// </summary>
        public DelegateCommand ExcuteCloseWindowCommand { get; }
        /// <summary>
        /// 执行保存设置命令
        /// </summary>
        public DelegateCommand ExcuteSaveMaxCountCommand { get; }
        /// <summary>
        /// 关闭视图时执行的逻辑
        /// </summary>
        private void CloseWindowCommand()
        {
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveData()
        {
        }

        /// <summary>
        /// Takes the raw text typed for the maximum count; it currently returns null for any input.
        /// </summary>
        private string FilterCountText(string text)
        {
            return default(string);
        }

    }
}
