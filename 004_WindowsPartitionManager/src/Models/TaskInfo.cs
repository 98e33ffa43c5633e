using System;
using System.Collections.Generic;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 布局修改任务实体类
    /// </summary>
    public class TaskInfo : SelectedBindBase
    {
        #region 公开属性

        /// <summary>
        /// 任务Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 转换盘符，保存为临时变量，全局共享基中数据
        /// </summary>
        public string ConvertLetter { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public PartitionOperationType Type { get; set; }

        /// <summary>
        /// 任务对象
        /// </summary>
        public PartitionInfo Source { get; set; }

        /// <summary>
        /// 任务分区磁盘对象
        /// </summary>
        public DiskInfo SourceDisk { get; set; }

        /// <summary>
        /// 修改目标
        /// </summary>
        public PartitionInfo Target { get; set; }

        /// <summary>
        /// 目标磁盘对象
        /// </summary>
        public DiskInfo TargetDisk { get; set; }

        /// <summary>
        /// 新增数据区
        /// </summary>
        public PartitionInfo NewTarget { get; set; }

        /// <summary>
        /// 记录上次合并分区任务目标
        /// </summary>
        public PartitionInfo LastConvertTarget { get; set; }

        /// <summary>
        /// 新的数据区数组
        /// </summary>
        public List<MultiPartitionInfo> NewTargets { get; set; }

        /// <summary>
        /// 进行磁盘转换的分区数组
        /// </summary>
        public List<ConvertPartInfo> ConvertPartInfos { get; set; }

        /// <summary>
        /// 调整分区大小集合
        /// </summary>
        public List<RevisePartInfo> ResizePartCollection { get; set; }

        /// <summary>
        /// 是否使用原生4k工具进行转换
        /// </summary>
        public bool IsNativeTask { get; set; } = true;

        /// <summary>
        /// 是否允许转换
        /// 新增默认修改为true，all-in-one建立模式存在多个转换窗口
        /// 所以4K free模式下无需debug也可进行转换
        /// 其余转换条件不变
        /// </summary>
        public bool IsCanConvert { get; set; } = true;

        /// <summary>
        /// 是否已进行检查评估
        /// </summary>
        public bool IsCheckAdjust { get; set; } = true;

        /// <summary>
        /// 是否在扩充分区前，磁盘前端有不可移动的分区类型
        /// </summary>
        public bool IsLimitDiskNexDetail { get; set; } = true;
        #endregion

        #region 构造函数

        /// <summary>
        /// 任务创建
        /// </summary>
        /// <param name="source">任务原磁盘</param>
        /// <param name="id">任务Id</param>
        /// <param name="type">任务类型</param>
        public static TaskInfo CreateTask(PartitionInfo source, int id, PartitionOperationType type)
        {
            return null;
        }
        #endregion
    }
}
