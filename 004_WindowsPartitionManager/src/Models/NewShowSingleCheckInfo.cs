/*
 * Carries the result of one check for display: a support state for the attribute, a language key,
 * a name, a value and an error tip. Every property just stores and returns its field, so null
 * strings pass through unchanged.
 */
using TS.Language;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    public class NewShowSingleCheckInfo : BindBase
    {
        #region 变量定义

        private AttributeSupportType isTrue;

        private string langKey, name, value, errorTip;

        #endregion 变量定义

        #region 公共属性

        public AttributeSupportType IsTrue
        {
            get { return isTrue; }
            set { isTrue = value; }
        }

        public string LangKey
        {
            get { return langKey; }
            set { langKey = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Value
        {
            get { return value; }
            // The prefix this. is needed because the setter's implicit parameter is also named
            // value and would otherwise shadow the field.
            set { this.value = value; }
        }

        public string ErrorTip
        {
            get { return errorTip; }
            set
            {
                errorTip = value;
            }
        }

        #endregion 公共属性
    }
}
