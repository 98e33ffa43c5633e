/*
 * A templated WPF content control that stores a set of sizes and slide options as dependency
 * properties and declares the named parts its template is expected to supply: three Thumbs, a
 * CornerProgressBar and a Grid. The properties are grouped by change callback: UsedSize and
 * TotalSize share one, CurrentSize, FrontSize and BackSize share another, the three Enable flags
 * share a third, and the three Display flags share a fourth. Drags of the thumbs have handlers in
 * the class. The control raises a direct routed event named SlideCompleted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// These attributes only describe the expected template names and types for designers and
    /// tools; WPF does not enforce them, so a template may omit a part and the matching private
    /// field below then keeps its null default.
    /// </summary>
    [TemplatePart(Name = "PART_left", Type = typeof(Thumb))]
    [TemplatePart(Name = "PART_right", Type = typeof(Thumb))]
    [TemplatePart(Name = "PART_middle", Type = typeof(Thumb))]
    [TemplatePart(Name = "PART_progress", Type = typeof(CornerProgressBar))]
    [TemplatePart(Name = "PART_grid", Type = typeof(Grid))]
    public class SpaceAdjustSlider : ContentControl
    {
        /// <summary>
        /// The default is 0.0, and the value shares OnRatioDependencyPropertyChangedCallBack with
        /// TotalSize; WPF calls that callback only when the effective value really changes, so
        /// setting the same number twice runs it once.
        /// </summary>
        public static readonly DependencyProperty UsedSizeProperty =
               DependencyProperty.Register(nameof(SpaceAdjustSlider.UsedSize), typeof(double), typeof(SpaceAdjustSlider), new PropertyMetadata(0.0, new PropertyChangedCallback(OnRatioDependencyPropertyChangedCallBack)));
        public double UsedSize
        {
            get { return (double)GetValue(UsedSizeProperty); }
            set { SetValue(UsedSizeProperty, value); }
        }

        /// <summary>
        /// TotalSize shares its change callback with UsedSize, so that callback has to read the
        /// property from its event args to tell which of the two changed.
        /// </summary>
        public static readonly DependencyProperty TotalSizeProperty =
                DependencyProperty.Register(nameof(SpaceAdjustSlider.TotalSize), typeof(double), typeof(SpaceAdjustSlider), new PropertyMetadata(0.0, new PropertyChangedCallback(OnRatioDependencyPropertyChangedCallBack)));
        public double TotalSize
        {
            get { return (double)GetValue(TotalSizeProperty); }
            set { SetValue(TotalSizeProperty, value); }
        }

        /// <summary>
        /// This property is registered with no change callback, so this class runs no code when it
        /// changes; templates and bindings can still react to it.
        /// </summary>
        public static readonly DependencyProperty PeserveSizeProperty =
                DependencyProperty.Register(nameof(SpaceAdjustSlider.PeserveSize), typeof(double), typeof(SpaceAdjustSlider), new PropertyMetadata(0.0));
        public double PeserveSize
        {
            get { return (double)GetValue(PeserveSizeProperty); }
            set { SetValue(PeserveSizeProperty, value); }
        }

        /// <summary>
        /// The type is nullable with a null default, so "no value set" stays distinct from an
        /// explicit 0; the cast in the getter works because a null stored value unboxes to an empty
        /// double?.
        /// </summary>
        public static readonly DependencyProperty CompressSizeProperty =
                DependencyProperty.Register(nameof(SpaceAdjustSlider.CompressSize), typeof(double?), typeof(SpaceAdjustSlider), new PropertyMetadata(null));
        public double? CompressSize
        {
            get { return (double?)GetValue(CompressSizeProperty); }
            set { SetValue(CompressSizeProperty, value); }
        }

        /// <summary>
        /// CurrentSize, FrontSize and BackSize share OnSizeDependencyPropertyChangedCallBack, each
        /// with a default of 0.0.
        /// </summary>
        public static readonly DependencyProperty CurrentSizeProperty =
                DependencyProperty.Register(nameof(SpaceAdjustSlider.CurrentSize), typeof(double), typeof(SpaceAdjustSlider), new PropertyMetadata(0.0, new PropertyChangedCallback(OnSizeDependencyPropertyChangedCallBack)));
        public double CurrentSize
        {
            get { return (double)GetValue(CurrentSizeProperty); }
            set { SetValue(CurrentSizeProperty, value); }
        }

        /// <summary>
        /// FrontSize is one of the two terms summed by CompressReferenceSize.
        /// </summary>
        public static readonly DependencyProperty FrontSizeProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.FrontSize), typeof(double), typeof(SpaceAdjustSlider), new PropertyMetadata(0.0, new PropertyChangedCallback(OnSizeDependencyPropertyChangedCallBack)));
        public double FrontSize
        {
            get { return (double)GetValue(FrontSizeProperty); }
            set { SetValue(FrontSizeProperty, value); }
        }

        public static readonly DependencyProperty BackSizeProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.BackSize), typeof(double), typeof(SpaceAdjustSlider), new PropertyMetadata(0.0, new PropertyChangedCallback(OnSizeDependencyPropertyChangedCallBack)));
        public double BackSize
        {
            get { return (double)GetValue(BackSizeProperty); }
            set { SetValue(BackSizeProperty, value); }
        }

        /// <summary>
        /// This property has no change callback and a default of 0.0.
        /// </summary>
        public static readonly DependencyProperty MinSizeProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.MinSize), typeof(double), typeof(SpaceAdjustSlider), new PropertyMetadata(0.0));
        public double MinSize
        {
            get { return (double)GetValue(MinSizeProperty); }
            set { SetValue(MinSizeProperty, value); }
        }

        /// <summary>
        /// This property has no change callback and a default of 0.0.
        /// </summary>
        public static readonly DependencyProperty BackFreeSizeProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.BackFreeSize), typeof(double), typeof(SpaceAdjustSlider), new PropertyMetadata(0.0));
        public double BackFreeSize
        {
            get { return (double)GetValue(BackFreeSizeProperty); }
            set { SetValue(BackFreeSizeProperty, value); }
        }

        /// <summary>
        /// 能否向左滑动
        /// </summary>
        public static readonly DependencyProperty EnableLeftSlideProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.EnableLeftSlide), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(true, new PropertyChangedCallback(OnEnableDependencyPropertyChangedCallBack)));
        /// <summary>
        /// The three Enable flags default to true, so every slide direction starts allowed, and all
        /// three share OnEnableDependencyPropertyChangedCallBack.
        /// </summary>
        public bool EnableLeftSlide
        {
            get { return (bool)GetValue(EnableLeftSlideProperty); }
            set { SetValue(EnableLeftSlideProperty, value); }
        }

        /// <summary>
        /// 能否向右滑动
        /// </summary>
        public static readonly DependencyProperty EnableRightSlideProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.EnableRightSlide), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(true, new PropertyChangedCallback(OnEnableDependencyPropertyChangedCallBack)));
        public bool EnableRightSlide
        {
            get { return (bool)GetValue(EnableRightSlideProperty); }
            set { SetValue(EnableRightSlideProperty, value); }
        }

        /// <summary>
        /// 能否向中间滑动
        /// </summary>
        public static readonly DependencyProperty EnableMiddleSlideProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.EnableMiddleSlide), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(true, new PropertyChangedCallback(OnEnableDependencyPropertyChangedCallBack)));
        public bool EnableMiddleSlide
        {
            get { return (bool)GetValue(EnableMiddleSlideProperty); }
            set { SetValue(EnableMiddleSlideProperty, value); }
        }

        /// <summary>
        /// 滑动是否受限
        /// </summary>
        public static readonly DependencyProperty IsSlideLimitedProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.IsSlideLimited), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(false));
        /// <summary>
        /// This flag defaults to false and has no change callback.
        /// </summary>
        public bool IsSlideLimited
        {
            get { return (bool)GetValue(IsSlideLimitedProperty); }
            set { SetValue(IsSlideLimitedProperty, value); }
        }

        /// <summary>
        /// 是否显示向左滑块
        /// </summary>
        public static readonly DependencyProperty DisplayLeftSlideProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.DisplayLeftSlide), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(true, new PropertyChangedCallback(OnDisplayDependencyPropertyChangedCallBack)));
        /// <summary>
        /// The three Display flags default to true, so all three thumbs start shown, and they share
        /// OnDisplayDependencyPropertyChangedCallBack.
        /// </summary>
        public bool DisplayLeftSlide
        {
            get { return (bool)GetValue(DisplayLeftSlideProperty); }
            set { SetValue(DisplayLeftSlideProperty, value); }
        }

        /// <summary>
        /// 是否显示向中间滑块
        /// </summary>
        public static readonly DependencyProperty DisplayMiddleSlideProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.DisplayMiddleSlide), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(true, new PropertyChangedCallback(OnDisplayDependencyPropertyChangedCallBack)));
        public bool DisplayMiddleSlide
        {
            get { return (bool)GetValue(DisplayMiddleSlideProperty); }
            set { SetValue(DisplayMiddleSlideProperty, value); }
        }

        /// <summary>
        /// 是否显示向右滑块
        /// </summary>
        public static readonly DependencyProperty DisplayRightSlideProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.DisplayRightSlide), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(true, new PropertyChangedCallback(OnDisplayDependencyPropertyChangedCallBack)));
        public bool DisplayRightSlide
        {
            get { return (bool)GetValue(DisplayRightSlideProperty); }
            set { SetValue(DisplayRightSlideProperty, value); }
        }

        /// <summary>
        /// 是否显示左右箭头
        /// </summary>
        public static readonly DependencyProperty DisplayIsMoveProperty =
            DependencyProperty.Register(nameof(SpaceAdjustSlider.DisplayIsMove), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(false));
        /// <summary>
        /// This flag defaults to false and has no change callback, unlike the other Display flags.
        /// </summary>
        public bool DisplayIsMove
        {
            get { return (bool)GetValue(DisplayIsMoveProperty); }
            set { SetValue(DisplayIsMoveProperty, value); }
        }

        /// <summary>
        /// These fields carry the same names as the TemplatePart attributes. Because they are
        /// reference fields they start as null, so any code that uses them must handle a template
        /// that does not supply the part.
        /// </summary>
        private Grid PART_grid;
        private CornerProgressBar PART_progress;

        /// <summary>
        /// These fields hold the three drag handles declared as PART_left, PART_middle and
        /// PART_right.
        /// </summary>
        private Thumb PART_left;
        private Thumb PART_middle;
        private Thumb PART_right;


        /// <summary>
        /// The default is false. The callback is passed as a method group, which converts
        /// implicitly to PropertyChangedCallback.
        /// </summary>
        public static readonly DependencyProperty IsSynchronizingSelectionProperty =
        DependencyProperty.Register(nameof(SpaceAdjustSlider.IsSynchronizingSelection), typeof(bool), typeof(SpaceAdjustSlider), new PropertyMetadata(false, OnIsSynchronizingDependencyPropertyChangedCallBack));
        /// <summary>
        /// 是否同步拖动前后的值，当移动一方改变时，另一方的值会相反改变
        /// </summary>
        public bool IsSynchronizingSelection
        {
            get { return (bool)GetValue(IsSynchronizingSelectionProperty); }
            set { SetValue(IsSynchronizingSelectionProperty, value); }
        }

        private static void OnIsSynchronizingDependencyPropertyChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private double _selectionInitialSize;//初始的前后手动滑动矩形大小
        /// <summary>
        /// Derived classes get read-only access to the field. With no setter, only this class can
        /// change the value.
        /// </summary>
        protected double SelectionInitialSize => _selectionInitialSize;

        private void setInitialSize()
        {
        }

        /// <summary>
        /// With Direct routing the event neither bubbles nor tunnels, so only handlers attached to
        /// this slider itself receive it.
        /// </summary>
        public static readonly RoutedEvent SlideCompletedEvent =
            EventManager.RegisterRoutedEvent(nameof(SpaceAdjustSlider.SlideCompleted), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SpaceAdjustSlider));

        /// <summary>
        /// The accessors forward to AddHandler and RemoveHandler, so handlers are kept in the
        /// element's routed-handler store and XAML attachment works.
        /// </summary>
        public event RoutedEventHandler SlideCompleted
        {
            add { AddHandler(SlideCompletedEvent, value); }
            remove { RemoveHandler(SlideCompletedEvent, value); }
        }

        /// <summary>
        /// The property is recomputed on every read from the current property values, for example
        /// FrontSize 10 plus BackSize 25 gives 35; derived classes may override it with another
        /// reference.
        /// </summary>
        protected virtual double CompressReferenceSize => FrontSize + BackSize;
        /// <summary>
        /// 模板树被应用
        /// </summary>
        public override void OnApplyTemplate()
        {
        }

        #region 依赖属性改变方法

        /// <summary>
        /// The callback is static because property metadata needs a static callback; the first
        /// argument is the slider whose UsedSize or TotalSize changed, and the second carries the
        /// old and new values.
        /// </summary>
        private static void OnRatioDependencyPropertyChangedCallBack(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
        }
        /// <summary>
        /// This callback is shared by CurrentSize, FrontSize and BackSize; the property in the
        /// second argument identifies which one changed.
        /// </summary>
        private static void OnSizeDependencyPropertyChangedCallBack(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
        }
        /// <summary>
        /// This callback is shared by EnableLeftSlide, EnableRightSlide and EnableMiddleSlide.
        /// </summary>
        private static void OnEnableDependencyPropertyChangedCallBack(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
        }
        /// <summary>
        /// This callback is shared by DisplayLeftSlide, DisplayMiddleSlide and DisplayRightSlide.
        /// </summary>
        private static void OnDisplayDependencyPropertyChangedCallBack(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
        }

        private void OnSliderLoaded(object e, RoutedEventArgs o)
        {
        }

        private void UpdateThumbs()
        {
        }

        #endregion

        #region 拖拽事件处理

        /// <summary>
        /// Each thumb has its own DragDelta handler; the event args carry horizontal and vertical
        /// change values for that thumb's drag.
        /// </summary>
        private void OnLeftDragDelta(object e, DragDeltaEventArgs o)
        {
        }

        private void OnMiddleDragDelta(object e, DragDeltaEventArgs o)
        {
        }

        private void OnRightDragDelta(object e, DragDeltaEventArgs o)
        {
        }

        private void MoveFront(double e)
        {
        }

        private void MoveBack(double e)
        {
        }

        private void UpdateSizes()
        {
        }

        /// <summary>
        /// The DragCompletedEventArgs argument reports whether the drag was canceled as well as its
        /// total change.
        /// </summary>
        private void OnDragCompleted(object e, DragCompletedEventArgs o)
        {
        }
        #endregion

        /// <summary>
        /// These per-instance fields follow C# field defaults: the two flags start false, the
        /// double starts at 0 and the transform reference starts null.
        /// </summary>
        private bool _isDragging;
        private double _dragStartSize;
        private bool _isTemplateApplied;
        private TranslateTransform _dragTransform;
    }
}
