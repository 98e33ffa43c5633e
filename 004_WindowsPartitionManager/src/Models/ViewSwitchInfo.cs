using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Carries navigation state from one screen to the next; it is a plain class with no change
    /// notification.
    /// </summary>
    public class ViewSwitchInfo
    {
        #region 变量定义

        /// <summary>
        /// Defaults to true, so backing out is allowed unless the caller turns it off.
        /// </summary>
        private bool isCanBackRawView = true;

        private OperateType rawViewType;

        /// <summary>
        /// Untyped payload; the receiving screen must cast it to the type the sender put in.
        /// </summary>
        private object attachedValue;

        #endregion 变量定义

        #region 公共属性

        /// <summary>
        /// 是否可以返回上一个界面
        /// </summary>
        public bool IsCanBackRawView
        { get => isCanBackRawView; set => isCanBackRawView = value; }

        /// <summary>
        /// 上一个视图的类型
        /// </summary>
        public OperateType RawViewType
        { get => rawViewType; set => rawViewType = value; }

        /// <summary>
        /// 跳转时附带的值
        /// </summary>
        public object AttachedValue
        {
            get => attachedValue;
            set => attachedValue = value;
        }

        /// <summary>
        /// The view switched to, as the value of the page's view enum.
        /// </summary>
        public int Val { get; set; }

        /// <summary>
        /// The message that asked for the switch.
        /// </summary>
        public MsgType MsgType { get; set; }

        /// <summary>
        /// Whether the step is shown in the step bar.
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// Whether the step is the one the page is on.
        /// </summary>
        public bool IsActivity { get; set; }

        /// <summary>
        /// The icon of the step's tip; null for none.
        /// </summary>
        public Helper.MessageIcon? TipMsg { get; set; }

        /// <summary>
        /// Where the step stands from the page's point of view.
        /// </summary>
        public PageState PageState { get; set; }

        public string ViewTitle { get; set; }

        /// <summary>
        /// 分区修复失败的原因
        /// </summary>
        public string RepairErrPaMessage { get; set; }

        #endregion 公共属性
    }
}
