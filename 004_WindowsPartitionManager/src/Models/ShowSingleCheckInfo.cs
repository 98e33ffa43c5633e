using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 单条环节检查信息数据模型
    /// </summary>
    public class ShowSingleCheckInfo : BindBase
    {
        /// <summary>
        /// 验证是否通过
        /// </summary>
        private bool? _IsTrue;
        /// <summary>
        /// 验证是否通过
        /// </summary>
        public bool? IsTrue
        {
            get { return _IsTrue; }
            set
            {
                // The value is nullable, so bindings must handle a third state besides pass and
                // fail.
                _IsTrue = value;
                // The change notice is raised on every assignment, even when the value is
                // unchanged, so bound views refresh each time the check result is set.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 本地化DisplayKey
        /// </summary>
        public string LangKey { get; set; }

        /// <summary>
        /// 当前环节的名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 正常需要显示的数据
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 状态标识
        /// </summary>
        private bool _Flag;
        /// <summary>
        /// 状态标识
        /// </summary>
        public bool Flag
        {
            get { return _Flag; }
            set
            {
                _Flag = value;
                // Notifies on every set, even when the value is unchanged, unlike Name, Value and
                // LangKey, which raise nothing and must be set before binding.
                RaisePropertyChanged();
            }
        }
    }
}
