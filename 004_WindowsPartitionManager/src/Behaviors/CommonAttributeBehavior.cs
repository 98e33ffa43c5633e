/*
 * Declares three attached properties (a string, a bool and a CornerRadius) that any element can
 * carry, each with a static getter and setter that XAML uses to read and write it. Each is
 * registered with AffectsRender and Inherits, so a value set on a container flows down to
 * descendants that set none of their own, and a change asks for a new render. No change callbacks
 * are registered, so the class only holds values, and styles or templates must bind to them for
 * them to show.
 */
using System.Windows;
using TS.MvvmLight.Interactivity;

namespace WindowsPartitionManager.Behaviors
{
    /// <summary>
    /// Owner type passed to RegisterAttached; all of its members are static.
    /// </summary>
    public class CommonAttributeBehavior
    {
        #region 附加属性实现
        /// <summary>
        /// 属性提供程序的初始化信息。
        /// </summary>
        public static readonly DependencyProperty AttributeContentTextProperty =
            DependencyProperty.RegisterAttached("AttributeContentText", typeof(string), typeof(CommonAttributeBehavior), 
                new FrameworkPropertyMetadata(("")
                    , FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));
        /// <summary>
        /// 属性提供程序的初始化信息。
        /// </summary>
        public static readonly DependencyProperty AttributeIsShowTabEnableProperty =
            DependencyProperty.RegisterAttached("AttributeIsShowTabEnable", typeof(bool), typeof(CommonAttributeBehavior), 
                new FrameworkPropertyMetadata((false)
                    , FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));
        /// <summary>
        /// 属性提供程序的初始化信息。
        /// </summary>
        public static readonly DependencyProperty AttributeCornerRadiusProperty =
            DependencyProperty.RegisterAttached("AttributeCornerRadius", typeof(CornerRadius), typeof(CommonAttributeBehavior), 
                new FrameworkPropertyMetadata(default(CornerRadius)
                    , FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));
        #endregion

        #region GetAndSet
        /// <summary>
        /// 读取附加属性；该方法用于支持设计器，请不要移除或重命名。
        /// </summary>
        /// <param name="obj">用于读取附加属性属性值的对象元素。</param>
        /// <returns>AttributeContentText 属性的值。</returns>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static string GetAttributeContentText(DependencyObject obj)
        {
            // GetValue returns the local value or the one inherited from the nearest ancestor;
            // with neither, it returns the default empty string rather than null.
            return (string)obj.GetValue(AttributeContentTextProperty);
        }
        /// <summary>
        /// 写入附加属性；该方法用于支持设计器，请不要移除或重命名。
        /// </summary>
        /// <param name="obj">要向中写入附加属性属性值的元素。</param>
        /// <param name="str_value">要写入的值。</param>
        public static void SetAttributeContentText(DependencyObject obj, string str_value)
        {
            // Because the property inherits, a text set on a panel is read by every descendant
            // that does not set its own.
            obj.SetValue(AttributeContentTextProperty, str_value);
        }
        /// <summary>
        /// 读取附加属性；该方法用于支持设计器，请不要移除或重命名。
        /// </summary>
        /// <param name="obj">用于读取附加属性属性值的对象元素。</param>
        /// <returns>AttributeIsShowTabEnable 属性的值。</returns>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetAttributeIsShowTabEnable(DependencyObject obj)
        {
            // Unboxes the stored value; with no value anywhere up the ancestor chain this reads
            // false.
            return (bool)obj.GetValue(AttributeIsShowTabEnableProperty);
        }
        /// <summary>
        /// 写入附加属性；该方法用于支持设计器，请不要移除或重命名。
        /// </summary>
        /// <param name="obj">要向中写入附加属性属性值的元素。</param>
        /// <param name="str_value">要写入的值。</param>
        public static void SetAttributeIsShowTabEnable(DependencyObject obj, bool str_value)
        {
            // The parameter is a bool despite its name; setting true on a container turns the flag
            // on for descendants that do not override it.
            obj.SetValue(AttributeIsShowTabEnableProperty, str_value);
        }
        /// <summary>
        /// 读取附加属性；该方法用于支持设计器，请不要移除或重命名。
        /// </summary>
        /// <param name="obj">用于读取附加属性属性值的对象元素。</param>
        /// <returns>AttributeCornerRadius 属性的值。</returns>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetAttributeCornerRadius(DependencyObject obj)
        {
            // With no value set, this returns default(CornerRadius), which is zero on all four
            // corners.
            return (CornerRadius)obj.GetValue(AttributeCornerRadiusProperty);
        }
        /// <summary>
        /// 写入附加属性；该方法用于支持设计器，请不要移除或重命名。
        /// </summary>
        /// <param name="obj">要向中写入附加属性属性值的元素。</param>
        /// <param name="str_value">要写入的值。</param>
        public static void SetAttributeCornerRadius(DependencyObject obj, CornerRadius str_value)
        {
            // CornerRadius is a struct, so it is boxed when stored.
            obj.SetValue(AttributeCornerRadiusProperty, str_value);
        }
        #endregion

    }

}
