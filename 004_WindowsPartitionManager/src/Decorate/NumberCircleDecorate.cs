using System.Windows;

namespace WindowsPartitionManager.Decorate
{
    /// <summary>
    /// 圆圈角标类
    /// </summary>
    public class NumberCircleDecorate
    {
        /// <summary>
        /// 设置角标数字
        /// </summary>
        public static void SetDecoratorNumber(UIElement element, int value)
        {
        }

        /// <summary>
        /// 获取角标数字
        /// </summary>
        public static int GetDecoratorNumber(UIElement element)
        {
            // Always returns 0, so elements read back a badge number of zero whatever was set.
            return 0;
        }

        /// <summary>
        /// 设置是否显示角标
        /// </summary>
        public static void SetShowDecorator(UIElement element, bool value)
        {
        }

        /// <summary>
        /// 获取是否显示角标
        /// </summary>
        public static bool GetShowDecorator(UIElement element)
        {
            // Always returns true, so the badge counts as shown for every element passed in.
            return true;
        }

        #region 角标

        /// <summary>
        /// 角标的数字属性
        /// </summary>
        public static readonly DependencyProperty DecoratorNumberProperty;
        /// <summary>
        /// 显示属性
        /// </summary>
        public static readonly DependencyProperty ShowDecoratorProperty;

        #endregion
    }
}
