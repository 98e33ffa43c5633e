using System;
using System.Linq;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Managers;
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
            _dataType = dataType;
            MaxSaveCountText = maxCount.ToString();
            ExcuteCloseWindowCommand = new DelegateCommand(CloseWindowCommand);
            ExcuteSaveMaxCountCommand = new DelegateCommand(SaveData);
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
            get => _canSaveData;
            set
            {
                _canSaveData = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 获取或设置 一个值 用于表示要设置的最大保存数量
        /// </summary>
        public string MaxSaveCountText
        {
            get => _maxSaveCountText;
            set
            {
                _maxSaveCountText = FilterCountText(value);
                // Only a count of at least one can be kept; an empty or zero text cannot be saved.
                CanSaveData = int.TryParse(_maxSaveCountText, out _maxCount) && _maxCount > 0;
                RaisePropertyChanged();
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
            CloseRequested?.Invoke(this, false);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveData()
        {
            if (!CanSaveData)
            {
                return;
            }

            // The new limit is stored, then the history of this kind is cut down to it at once.
            SqliteDiskHealthDataBaseManager.Instance.UpdateRecordData(new HealthDataRecordModel { Data_Type = _dataType, Max_Count = _maxCount });
            if (_dataType == HealthDataType.HealthTestData)
            {
                SqliteDiskHealthDataBaseManager.Instance.DeleteHealthHistoryDataOutOfMaxCount(_maxCount);
            }
            else
            {
                SqliteDiskHealthDataBaseManager.Instance.DeleteBadSectorHistoryDataOutOfMaxCount(_maxCount);
            }
            CloseRequested?.Invoke(this, true);
        }

        /// <summary>
        /// Takes the raw text typed for the maximum count and keeps only its digits.
        /// </summary>
        private string FilterCountText(string text)
        {
            return new string((text ?? string.Empty).Where(char.IsDigit).ToArray());
        }

    }
}
