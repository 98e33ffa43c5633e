/*
 * Holds one install step's type and its progress value for binding, each kept in a field that its
 * property reads and writes with no checks.
 */
using TS.Language;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    public class InstallProcessData : BindBase
    {
        #region 构造函数

        public InstallProcessData()
        {
        }
        #endregion 构造函数

        #region 变量定义

        private WinInstallProcessType installProcessType;

        /// <summary>
        /// Public field behind ProcessProgressValue, so code can also set it directly; it starts at
        /// 0 and takes any double, with no clamping to a range.
        /// </summary>
        public double _processProgressValue = 0;

        #endregion 变量定义

        #region 公共属性

        public WinInstallProcessType InstallProcessType
        {
            get { return installProcessType; }
            set { installProcessType = value;}
        }

        public double ProcessProgressValue
        {
            get => _processProgressValue;
            set
            {
                _processProgressValue = value;
            }
        }

        #endregion 公共属性
    }
}
