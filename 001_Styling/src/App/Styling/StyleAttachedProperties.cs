/*
 * Declares WPF attached dependency properties that styles and templates can set on any
 * DependencyObject and read back. They cover inner and outer corner radii, background and
 * foreground brushes for pointer-over, pressed/checked and disabled states, icon objects and
 * sizes, text, padding, thickness, and general int, double, bool, visibility, orientation, popup
 * placement, opacity and dock values. Each property is registered once in a static field
 * initializer, and a pair of static Get/Set methods wraps GetValue/SetValue with the property's
 * CLR type. Every registration uses AffectsRender and Inherits, so a value set on an element
 * reaches descendants that have no value of their own, and a change triggers a re-render. The
 * class keeps no state of its own; the values live in each element's property store.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace App.Styling
{
    /// <summary>
    /// The class has only static members and is internal, so only code and XAML in the same
    /// assembly can use it. XAML finds each attached property through its Get/Set accessor pair, so
    /// GetCornerRadius and SetCornerRadius expose it as CornerRadius. The static fields are
    /// initialized in textual order the first time the type is used. If any registration throws,
    /// the type initializer fails and every member of the class becomes unusable.
    /// </summary>
    internal sealed class StyleAttachedProperties
    {
        #region 矩形属性（四个角的圆角大小）

        /// <summary>
        /// Outer corner radius. The default new CornerRadius() is 0 on all four corners. The
        /// registered name is the value returned by aw.hz(-1907865314). Each name must differ from
        /// every other name registered for this owner type, because registering an existing name a
        /// second time throws. With Inherits, setting 4 on a panel makes every descendant that has
        /// no value of its own read 4.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865314),
                                                typeof(CornerRadius),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(new CornerRadius(),
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// The browsable attribute is only a hint that tells designers to offer the property on
        /// FrameworkElement and its subclasses. The getter itself accepts any DependencyObject. It
        /// returns the effective value, which is chosen in this order: a local value, then a style
        /// or template value, then the value inherited from an ancestor, then the registered
        /// default.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetCornerRadius(DependencyObject element)
        {
            // SetValue rejects values that are not of the registered type, so the stored value is
            // always a boxed CornerRadius and this unboxing cast matches it.
            return (CornerRadius)element.GetValue(CornerRadiusProperty);
        }

        /// <summary>
        /// A null element throws NullReferenceException here, because the call is made on the
        /// element itself.
        /// </summary>
        public static void SetCornerRadius(DependencyObject element, CornerRadius value)
        {
            //设置附加属性的值
            element.SetValue(CornerRadiusProperty, value);
        }

        #endregion

        #region 矩形属性（内层的矩形四个角的圆角大小）

        /// <summary>
        /// Inner corner radius. It is a separate property from CornerRadius, so setting one never
        /// changes the other, and it also defaults to 0 on every corner. It inherits independently,
        /// so a descendant can read an inner radius from one ancestor and an outer radius from
        /// another.
        /// </summary>
        public static readonly DependencyProperty CornerRadius2Property =
            DependencyProperty.RegisterAttached(aw.hz(-1907865333),
                                                typeof(CornerRadius),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(new CornerRadius(),
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Like GetCornerRadius, this returns all zeros when neither the element nor any ancestor
        /// sets the value.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetCornerRadius2(DependencyObject element)
        {
            return (CornerRadius)element.GetValue(CornerRadius2Property);
        }

        public static void SetCornerRadius2(DependencyObject element, CornerRadius value)
        {
            element.SetValue(CornerRadius2Property, value);
        }

        #endregion

        #region 矩形属性(点击检测的标记矩形)

        /// <summary>
        /// Brush for the pressed/checked state. The default is null, and no ValidateValueCallback
        /// is given, so null stays a legal value. A Fill or Background bound to a null brush paints
        /// nothing.
        /// </summary>
        public static readonly DependencyProperty PressCheckBrushProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865305),
                                                typeof(Brush),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetPressCheckBrush(DependencyObject element)
        {
            // Returns null when no element on the path up the tree has set the brush, so callers
            // that use the result directly must allow for null.
            return (Brush)element.GetValue(PressCheckBrushProperty);
        }

        public static void SetPressCheckBrush(DependencyObject element, Brush value)
        {
            element.SetValue(PressCheckBrushProperty, value);
        }

        /// <summary>
        /// Background brush for the disabled state, defaulting to null. It is kept apart from
        /// PressCheckBrush, so the two states can be given different brushes on the same element.
        /// </summary>
        public static readonly DependencyProperty DisableBrushProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865251),
                                                typeof(Brush),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetDisableBrush(DependencyObject element)
        {
            return (Brush)element.GetValue(DisableBrushProperty);
        }

        public static void SetDisableBrush(DependencyObject element, Brush value)
        {
            element.SetValue(DisableBrushProperty, value);
        }

        #endregion


        #region 前景色属性(鼠标覆盖)

        /// <summary>
        /// Foreground brush for pointer-over. It is independent of OverBrush, so the foreground and
        /// the background of the same element can change separately. The default is null.
        /// </summary>
        public static readonly DependencyProperty ForeOverBrushProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865266),
                                                typeof(Brush),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetForeOverBrush(DependencyObject element)
        {
            return (Brush)element.GetValue(ForeOverBrushProperty);
        }

        public static void SetForeOverBrush(DependencyObject element, Brush value)
        {
            element.SetValue(ForeOverBrushProperty, value);
        }

        #endregion


        #region 前景色属性(点击检测的标记矩形)

        /// <summary>
        /// Foreground brush for the pressed/checked state, the foreground counterpart of
        /// PressCheckBrush. The default is null.
        /// </summary>
        public static readonly DependencyProperty ForePressCheckBrushProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865222),
                                                typeof(Brush),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetForePressCheckBrush(DependencyObject element)
        {
            return (Brush)element.GetValue(ForePressCheckBrushProperty);
        }

        public static void SetForePressCheckBrush(DependencyObject element, Brush value)
        {
            element.SetValue(ForePressCheckBrushProperty, value);
        }

        /// <summary>
        /// Foreground brush for the disabled state, the foreground counterpart of DisableBrush. The
        /// default is null.
        /// </summary>
        public static readonly DependencyProperty ForeDisableBrushProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865188),
                                                typeof(Brush),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetForeDisableBrush(DependencyObject element)
        {
            return (Brush)element.GetValue(ForeDisableBrushProperty);
        }

        public static void SetForeDisableBrush(DependencyObject element, Brush value)
        {
            element.SetValue(ForeDisableBrushProperty, value);
        }

        #endregion


        #region 图标属性

        /// <summary>
        /// Icon for the disabled state, typed as object. SetValue therefore accepts a value of any
        /// type, including null, and the default is null.
        /// </summary>
        public static readonly DependencyProperty DisableIconProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865163),
                                                typeof(object),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetDisableIcon(DependencyObject element)
        {
            // The cast to object changes nothing; the getter returns exactly what was stored or
            // inherited.
            return (object)element.GetValue(DisableIconProperty);
        }

        public static void SetDisableIcon(DependencyObject element, object value)
        {
            element.SetValue(DisableIconProperty, value);
        }

        /// <summary>
        /// Third icon slot, typed as object with a null default, like the other icon properties.
        /// </summary>
        public static readonly DependencyProperty ThirdIconProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865177),
                                                typeof(object),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetThirdIcon(DependencyObject element)
        {
            return (object)element.GetValue(ThirdIconProperty);
        }

        public static void SetThirdIcon(DependencyObject element, object value)
        {
            element.SetValue(ThirdIconProperty, value);
        }

        /// <summary>
        /// Icon for the pressed state, typed as object with a null default. It has its own entry,
        /// separate from PressCheckIcon and PressIcon2.
        /// </summary>
        public static readonly DependencyProperty PressIconProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865129),
                                                typeof(object),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetPressIcon(DependencyObject element)
        {
            return (object)element.GetValue(PressIconProperty);
        }

        public static void SetPressIcon(DependencyObject element, object value)
        {
            element.SetValue(PressIconProperty, value);
        }

        /// <summary>
        /// Icon for the pressed/checked state. Like every icon property here, it inherits, so an
        /// icon set on a container is what all descendants without their own value read back.
        /// </summary>
        public static readonly DependencyProperty PressCheckIconProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865145),
                                                typeof(object),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetPressCheckIcon(DependencyObject element)
        {
            return (object)element.GetValue(PressCheckIconProperty);
        }

        public static void SetPressCheckIcon(DependencyObject element, object value)
        {
            element.SetValue(PressCheckIconProperty, value);
        }

        #endregion


        #region 颜色属性（鼠标覆盖状态）

        /// <summary>
        /// Background brush for pointer-over, the background counterpart of ForeOverBrush. The
        /// default is null.
        /// </summary>
        public static readonly DependencyProperty OverBrushProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865102),
                                                typeof(Brush),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetOverBrush(DependencyObject element)
        {
            return (Brush)element.GetValue(OverBrushProperty);
        }

        public static void SetOverBrush(DependencyObject element, Brush value)
        {
            element.SetValue(OverBrushProperty, value);
        }

        #endregion

        #region 方向属性 

        /// <summary>
        /// Defaults to Orientation.Horizontal. This is its own property, not StackPanel.Orientation
        /// or any panel's orientation, so setting it arranges nothing unless a style or template
        /// reads it.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865118),
                                                typeof(Orientation),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(Orientation.Horizontal,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Orientation GetOrientation(DependencyObject element)
        {
            return (Orientation)element.GetValue(OrientationProperty);
        }

        public static void SetOrientation(DependencyObject element, Orientation value)
        {
            element.SetValue(OrientationProperty, value);
        }

        #endregion

        #region 标题附加属性

        /// <summary>
        /// Text held as a string, defaulting to null. Because it inherits, a descendant reads the
        /// nearest ancestor's text unless it sets its own, so a text set on a container appears on
        /// every templated child that binds to it.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865572),
                                                typeof(string),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static string GetText(DependencyObject element)
        {
            // Returns null when the text is unset along the whole ancestor chain. It is not an
            // empty string.
            return (string)element.GetValue(TextProperty);
        }

        public static void SetText(DependencyObject element, string value)
        {
            element.SetValue(TextProperty, value);
        }

        #endregion

        #region 填充附加属性

        /// <summary>
        /// Padding stored as a Thickness, defaulting to 0 on all four sides. It is separate from
        /// Control.Padding, so it changes layout only where a style or template binds to it.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865599),
                                                typeof(Thickness),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(new Thickness(),
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Thickness GetPadding(DependencyObject element)
        {
            return (Thickness)element.GetValue(PaddingProperty);
        }

        public static void SetPadding(DependencyObject element, Thickness value)
        {
            element.SetValue(PaddingProperty, value);
        }

        #endregion

        #region 厚度附加属性 

        /// <summary>
        /// General-purpose thickness, defaulting to 0 on all sides. Thickness is a struct, so the
        /// effective value is never null.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865545),
                                                typeof(Thickness),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(new Thickness(),
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 厚度附加属性，如矩形的边框厚度
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Thickness GetThickness(DependencyObject element)
        {
            // Unboxes the stored Thickness. The registered type guarantees that it is one.
            return (Thickness)element.GetValue(ThicknessProperty);
        }

        public static void SetThickness(DependencyObject element, Thickness value)
        {
            element.SetValue(ThicknessProperty, value);
        }

        #endregion


        #region int类型

        /// <summary>
        /// The default is written as the int literal 0 because a metadata default must match the
        /// property type exactly; a double 0.0 here would make the registration throw.
        /// </summary>
        public static readonly DependencyProperty IntValueProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865561),
                                                typeof(int),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(0,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static int GetIntValue(DependencyObject element)
        {
            // Unboxes an int. This is 0 unless the element, a style or an ancestor supplies
            // another value.
            return (int)element.GetValue(IntValueProperty);
        }

        public static void SetIntValue(DependencyObject element, int value)
        {
            element.SetValue(IntValueProperty, value);
        }

        #endregion

        #region double类型

        /// <summary>
        /// The default is written as 0.0 so that its type is double, matching the registered type;
        /// an int literal 0 would make the registration throw.
        /// </summary>
        public static readonly DependencyProperty DoubleValueProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865516),
                                                typeof(double),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(0.0,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetDoubleValue(DependencyObject element)
        {
            return (double)element.GetValue(DoubleValueProperty);
        }

        public static void SetDoubleValue(DependencyObject element, double value)
        {
            element.SetValue(DoubleValueProperty, value);
        }

        #endregion

        #region 笔划厚度

        /// <summary>
        /// Stroke width as a double, defaulting to 0.0. No ValidateValueCallback or coercion is
        /// supplied, so negative, NaN or infinite values are stored exactly as given.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865530),
                                                typeof(double),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(0.0,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetStrokeThickness(DependencyObject element)
        {
            return (double)element.GetValue(StrokeThicknessProperty);
        }

        public static void SetStrokeThickness(DependencyObject element, double value)
        {
            element.SetValue(StrokeThicknessProperty, value);
        }

        #endregion

        #region bool值

        /// <summary>
        /// General bool flag, defaulting to false. Because it inherits, setting it to true on a
        /// container makes every descendant without its own value read true.
        /// </summary>
        public static readonly DependencyProperty BoolValueProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865476),
                                                typeof(bool),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(false,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetBoolValue(DependencyObject element)
        {
            return (bool)element.GetValue(BoolValueProperty);
        }

        public static void SetBoolValue(DependencyObject element, bool value)
        {
            element.SetValue(BoolValueProperty, value);
        }

        #endregion

        #region 附加可见性属性

        /// <summary>
        /// Defaults to Visibility.Visible. This is not UIElement.Visibility, so setting Collapsed
        /// here does not hide the element unless a template, trigger or binding reads this property
        /// and applies it.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865492),
                                                typeof(Visibility),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(Visibility.Visible,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Visibility GetVisibility(DependencyObject element)
        {
            return (Visibility)element.GetValue(VisibilityProperty);
        }

        public static void SetVisibility(DependencyObject element, Visibility value)
        {
            element.SetValue(VisibilityProperty, value);
        }

        #endregion

        #region 图标长宽属性

        /// <summary>
        /// Icon width as a double, defaulting to 0.0. No validation is registered, so any double is
        /// stored, and an unset width reads back as 0.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865441),
                                                typeof(double),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(0.0,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetIconWidth(DependencyObject element)
        {
            return (double)element.GetValue(IconWidthProperty);
        }

        public static void SetIconWidth(DependencyObject element, double value)
        {
            element.SetValue(IconWidthProperty, value);
        }

        /// <summary>
        /// Icon height, with the same double type, 0.0 default and lack of validation as IconWidth.
        /// The two are set independently, so one can be set while the other stays 0.
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865457),
                                                typeof(double),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(0.0,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetIconHeight(DependencyObject element)
        {
            return (double)element.GetValue(IconHeightProperty);
        }

        public static void SetIconHeight(DependencyObject element, double value)
        {
            element.SetValue(IconHeightProperty, value);
        }

        #endregion

        #region 图标2-图标属性

        /// <summary>
        /// Second icon slot, typed as object with a null default, so any value type is accepted.
        /// </summary>
        public static readonly DependencyProperty Icon2Property =
            DependencyProperty.RegisterAttached(aw.hz(-1907865410),
                                                typeof(object),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetIcon2(DependencyObject element)
        {
            return (object)element.GetValue(Icon2Property);
        }

        public static void SetIcon2(DependencyObject element, object value)
        {
            element.SetValue(Icon2Property, value);
        }

        /// <summary>
        /// Pressed-state counterpart of Icon2, typed as object with a null default. It inherits
        /// separately from PressIcon.
        /// </summary>
        public static readonly DependencyProperty PressIcon2Property =
            DependencyProperty.RegisterAttached(aw.hz(-1907865438),
                                                typeof(object),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetPressIcon2(DependencyObject element)
        {
            return (object)element.GetValue(PressIcon2Property);
        }

        public static void SetPressIcon2(DependencyObject element, object value)
        {
            element.SetValue(PressIcon2Property, value);
        }

        #endregion

        #region 笔刷属性Brush，用于填充的颜色等

        /// <summary>
        /// Brush for icon fill, defaulting to null. It is separate from the state brushes above, so
        /// changing it does not alter the over, pressed or disabled brushes.
        /// </summary>
        public static readonly DependencyProperty IconBrushProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865379),
                                                typeof(Brush),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(null,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetIconBrush(DependencyObject element)
        {
            return (Brush)element.GetValue(IconBrushProperty);
        }

        public static void SetIconBrush(DependencyObject element, Brush value)
        {
            element.SetValue(IconBrushProperty, value);
        }

        #endregion

        #region 弹出框位置

        /// <summary>
        /// Holds a popup PlacementMode, defaulting to PlacementMode.Absolute. It is separate from
        /// Popup.Placement and only takes effect where a style or template binds a popup's
        /// placement to it.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865395),
                                                typeof(System.Windows.Controls.Primitives.PlacementMode),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(System.Windows.Controls.Primitives.PlacementMode.Absolute,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static System.Windows.Controls.Primitives.PlacementMode GetPlacement(DependencyObject element)
        {
            return (System.Windows.Controls.Primitives.PlacementMode)element.GetValue(PlacementProperty);
        }

        public static void SetPlacement(DependencyObject element, System.Windows.Controls.Primitives.PlacementMode value)
        {
            element.SetValue(PlacementProperty, value);
        }

        #endregion

        #region 透明度设置

        /// <summary>
        /// Opacity as a double, defaulting to 0.0. It is separate from UIElement.Opacity, so it
        /// changes nothing on its own. It has no coercion, so values outside the range 0 to 1 are
        /// kept as given.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865347),
                                                typeof(double),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(0.0,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetOpacity(DependencyObject element)
        {
            return (double)element.GetValue(OpacityProperty);
        }

        public static void SetOpacity(DependencyObject element, double value)
        {
            element.SetValue(OpacityProperty, value);
        }

        #endregion

        #region 停靠位置

        /// <summary>
        /// Defaults to Dock.Left. DockPanel arranges its children by DockPanel.Dock, not by this
        /// property, so setting it moves nothing unless a template or binding reads it.
        /// </summary>
        public static readonly DependencyProperty DockProperty =
            DependencyProperty.RegisterAttached(aw.hz(-1907865373),
                                                typeof(Dock),
                                                typeof(StyleAttachedProperties),
                                                new FrameworkPropertyMetadata(Dock.Left,
                                                                              FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Unboxes the stored Dock value, which is Left when nothing on the element or its
        /// ancestors sets it.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Dock GetDock(DependencyObject element)
        {
            return (Dock)element.GetValue(DockProperty);
        }

        public static void SetDock(DependencyObject element, Dock value)
        {
            // As with the other setters, a local value set here overrides inherited and style
            // values for this element and for the descendants that inherit from it.
            element.SetValue(DockProperty, value);
        }

        #endregion
    }
}
