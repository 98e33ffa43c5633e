/*
 * Draws an elliptical ring control and provides colour-gradient and ellipse-geometry helpers.
 * Angles, stroke, caps, brushes and progress are dependency properties, and any change to them
 * redraws the control through OnPropertyChanged and OnRender. OnRender paints the background
 * ellipse with BaseStroke. The static helpers sample colours between gradient stops and map degree
 * angles to points on an ellipse around a centre.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Linq;


namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// Lets XAML children of the control fill GradientStops directly.
    /// </summary>
    [ContentProperty("GradientStops")]
    public class GradientCircle : Control
    {
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("StartAngle", typeof(double), typeof(GradientCircle), new PropertyMetadata(0.0));
        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register("EndAngle", typeof(double), typeof(GradientCircle), new PropertyMetadata(0.0));
        public static readonly DependencyProperty GradientStopsProperty = DependencyProperty.Register("GradientStops", typeof(GradientStopCollection), typeof(GradientCircle), new PropertyMetadata(null));
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(GradientCircle), new PropertyMetadata(10.0));
        public static readonly DependencyProperty ResolutionProperty = DependencyProperty.Register("Resolution", typeof(double), typeof(GradientCircle), new PropertyMetadata(1.0, (e, value) =>
         {
         }));
        public static readonly DependencyProperty StrokeStartLineCapProperty = DependencyProperty.Register("StrokeStartLineCap", typeof(PenLineCap), typeof(GradientCircle), new PropertyMetadata(PenLineCap.Flat));
        public static readonly DependencyProperty StrokeEndLineCapProperty = DependencyProperty.Register("StrokeEndLineCap", typeof(PenLineCap), typeof(GradientCircle), new PropertyMetadata(PenLineCap.Flat));
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(GradientCircle), new PropertyMetadata(0.0, OnProgressChanged));


        public double StartAngle
        {
            set
            {
                SetValue(StartAngleProperty, value);
            }

            get
            {
                return (double)GetValue(StartAngleProperty);
            }
        }

        public double EndAngle
        {
            set
            {
                SetValue(EndAngleProperty, value);
            }

            get
            {
                return (double)GetValue(EndAngleProperty);
            }
        }

        public GradientStopCollection GradientStops
        {
            get { return (GradientStopCollection)GetValue(GradientStopsProperty); }
            set { SetValue(GradientStopsProperty, value); }
        }


        public double StrokeThickness
        {
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }

            get
            {
                return (double)GetValue(StrokeThicknessProperty);
            }
        }

        public double Resolution
        {
            set
            {
                SetValue(ResolutionProperty, value);
            }

            get
            {
                return (double)GetValue(ResolutionProperty);
            }
        }

        public PenLineCap StrokeStartLineCap
        {
            set
            {
                SetValue(StrokeStartLineCapProperty, value);
            }

            get
            {
                return (PenLineCap)GetValue(StrokeStartLineCapProperty);
            }
        }

        public PenLineCap StrokeEndLineCap
        {
            set
            {
                SetValue(StrokeEndLineCapProperty, value);
            }

            get
            {
                return (PenLineCap)GetValue(StrokeEndLineCapProperty);
            }
        }

        public double Progress
        {
            set
            {
                SetValue(ProgressProperty, value);
            }

            get
            {
                return (double)GetValue(ProgressProperty);
            }
        }

        private static void OnProgressChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
        {
        }

        /// <summary>
        /// GetBaseStroke runs once during static initialisation, so every GradientCircle defaults
        /// to the same 60%-opaque light-gray brush instance.
        /// </summary>
        public static readonly DependencyProperty BaseStrokeProperty = DependencyProperty.Register("BaseStroke", typeof(Brush), typeof(GradientCircle), new PropertyMetadata(GetBaseStroke()));
        public static readonly DependencyProperty LineStrokeProperty = DependencyProperty.Register("LineStroke", typeof(Brush), typeof(GradientCircle), new PropertyMetadata(Brushes.LightGray));
        public static readonly DependencyProperty ProgressBrushProperty = DependencyProperty.Register("ProgressBrush", typeof(Brush), typeof(GradientCircle), new PropertyMetadata(null));

        public Brush BaseStroke
        {
            get { return (Brush)GetValue(BaseStrokeProperty); }
            set { SetValue(BaseStrokeProperty, value); }
        }

        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }

        public Brush ProgressBrush
        {
            get { return (Brush)GetValue(ProgressBrushProperty); }
            set { SetValue(ProgressBrushProperty, value); }
        }

        private static Brush GetBaseStroke()
        {
            var solidColorBrush = new SolidColorBrush();
            solidColorBrush.Color = Colors.LightGray;
            solidColorBrush.Opacity = 0.6;
            return solidColorBrush;
        }

        /// <summary>
        /// Any dependency property change on this control, including Progress, queues a redraw.
        /// That is why the control repaints even though the Progress callback does nothing.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            InvalidateVisual();
            base.OnPropertyChanged(e);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The ellipse is centred in the control. Each radius is reduced by half the stroke so
            // the pen stays inside the bounds. For example, width 100 with thickness 10 gives
            // radius 45, and the stroke spans 40 to 50 from the centre.
            var point = new Point(ActualWidth / 2, ActualHeight / 2);
            var majorAxis = (ActualWidth - StrokeThickness) / 2;
            var minorAxis = (ActualHeight - StrokeThickness) / 2;

            //背景椭圆
            var strokePen = new Pen(BaseStroke, StrokeThickness);
            strokePen.StartLineCap = StrokeStartLineCap;
            strokePen.EndLineCap = StrokeEndLineCap;
            // The Background brush fills the interior, and BaseStroke, with the chosen line caps,
            // outlines it.
            drawingContext.DrawEllipse(Background, strokePen, point, majorAxis, minorAxis);

            // Progress is divided by 100, so a Progress of 2500 gives 25.
            double angle = (double)Progress / 100;

            if (angle >= 0 && angle <= 25d && GradientStops != null && GradientStops.Count > 0)
            {
                GetSingleSegmentColorList(GradientStops.First().Color, GradientStops.Last().Color, 100);
            }
        }

        /// <summary>
        /// Returns count colours stepping from startColor toward endColor, excluding startColor
        /// itself, and appends endColor only when isIncludingEndColor is set. A count of zero or
        /// less yields either an empty list or just endColor.
        /// </summary>
        public static List<Color> GetSingleSegmentColorList(Color startColor, Color endColor, int count, bool isIncludingEndColor = false)
        {
            var colorList = new List<Color>();
            if (count <= 0)
            {
                if (isIncludingEndColor)
                {
                    colorList.Add(endColor);
                }
                return colorList;
            }
            // The per-step deltas use integer division, so the last sampled colour can stop short
            // of endColor. For example, R from 200 to 100 with count 3 gives a step of 33 and
            // values 167, 134, 101.
            var r1 = (startColor.R - endColor.R) / count;
            var g1 = (startColor.G - endColor.G) / count;
            var b1 = (startColor.B - endColor.B) / count;
            for (var i = 0; i < count; i++)
            {
                // Each channel moves at most the full start-to-end difference, so values stay
                // between the two endpoints and within the byte range that Convert.ToByte accepts.
                // Alpha is not carried over, so every result is fully opaque.
                var color = Color.FromRgb(Convert.ToByte(startColor.R - r1 * (i + 1)), Convert.ToByte(startColor.G - g1 * (i + 1)), Convert.ToByte(startColor.B - b1 * (i + 1)));
                colorList.Add(color);
            }
            if (isIncludingEndColor)
            {
                colorList.Add(endColor);
            }
            return colorList;
        }

        /// <summary>
        /// Sorts stops by Offset and fills each gap between neighbouring stops with colours in
        /// proportion to its offset span. With fewer than two stops the result is empty. The colour
        /// of the final stop is never appended.
        /// </summary>
        public static List<Color> GetMultiSegmentColorList(GradientStopCollection gradientStopCollection, int totalCount)
        {
            var gradientStopList = gradientStopCollection.OrderBy(v => v.Offset).ToList();
            var colorList = new List<Color>();
            for (var i = 0; i < gradientStopList.Count; i++)
            {
                var gradientStop = gradientStopList[i];
                var nextGradientStop = i + 1 >= gradientStopList.Count ? null : gradientStopList[i + 1];
                if (nextGradientStop == null)
                {
                    break;
                }

                // The share of totalCount is truncated to an int. For example, stops at 0, 0.25
                // and 1 with totalCount 100 give 25 and 75 colours.
                var colorCount = totalCount * (nextGradientStop.Offset - gradientStop.Offset);
                var list = GetSingleSegmentColorList(gradientStop.Color, nextGradientStop.Color, (int)colorCount);
                colorList.AddRange(list);
            }
            return colorList;
        }

        /// <summary>
        /// Converts degrees to radians. For example, 180 gives π.
        /// </summary>
        public static double GetRadian(double angle)
        {
            return Math.PI / 180 * angle;
        }

        /// <summary>
        /// Returns a point relative to the ellipse centre, with 0° on the positive x axis. Because
        /// WPF's y axis points down, increasing angles move clockwise on screen. For example, axes
        /// 50 and 30 at 90° give about (0, 30), directly below the centre.
        /// </summary>
        public static Point GetPointOnEllipse(double majorAxis, double minorAxis, double angle)
        {
            var x = Math.Cos(GetRadian(angle)) * majorAxis;
            var y = Math.Sin(GetRadian(angle)) * minorAxis;
            return new Point(x, y);
        }
    }
}
