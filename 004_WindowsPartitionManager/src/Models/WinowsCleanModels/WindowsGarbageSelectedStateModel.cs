/*
 * Selection state of one garbage group: its selection type, its total size and whether it is
 * shown.
 */
using System;using System.Threading.Tasks;using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    /// All three members are auto-properties, so setting one runs no code from BindBase.
    /// </summary>
    public class WindowsGarbageSelectedStateModel:BindBase
    {
        /// <summary>
        /// 垃圾选中类型
        /// </summary>
        public GarbageSelectedType GarbageSelectedStateType
        {
            get;set;
        }

        /// <summary>
        /// 垃圾所占总大小
        /// </summary>
        public double GarbageTotalSize
        {
            get;
            set;
        }

        /// <summary>
        /// 是否要展示
        /// </summary>
        public bool IsShwoItem
        {
            get;set;
        }
    }
}
