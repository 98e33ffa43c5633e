/*
 * Draws a rounded horizontal progress bar split into equal stage segments, entirely in OnRender
 * with no template. Every dependency property is registered with AffectsRender, so setting any of
 * them redraws the control. Rendering paints the full track, then a fill whose width is the
 * clamped Progress fraction of the width. It then draws StageCount minus one vertical separators,
 * each coloured by where CurrentStage and StageProgress place that boundary relative to Progress.
 */
using System;
using System.Windows;
using System.Windows.Media;
using WindowsPartitionManager.Models.DiskHelathTestModels;

namespace WindowsPartitionManager.Controls
{
    public class DiskHealthStageProgressBar : FrameworkElement
    {
        /// <summary>
        /// Overall fill as a fraction of the width; OnRender clamps it to 0..1, so 0.5 fills half
        /// the bar and values above 1 fill it completely.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register(
                nameof(Progress),
                typeof(double),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Number of equal segments; 1 or less draws no separators, and the default 4 matches the
        /// four stage indexes GetStageIndex returns.
        /// </summary>
        public static readonly DependencyProperty StageCountProperty =
            DependencyProperty.Register(
                nameof(StageCount),
                typeof(int),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(4, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty CurrentStageProperty =
            DependencyProperty.Register(
                nameof(CurrentStage),
                typeof(DiskHealthTestStageType),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(DiskHealthTestStageType.RandomRead, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Progress within the current stage on a 0..100 scale, divided by 100 when the separator
        /// threshold is computed.
        /// </summary>
        public static readonly DependencyProperty StageProgressProperty =
            DependencyProperty.Register(
                nameof(StageProgress),
                typeof(double),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(
                nameof(CornerRadius),
                typeof(double),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(20.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SeparatorThicknessProperty =
            DependencyProperty.Register(
                nameof(SeparatorThickness),
                typeof(double),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ProgressBrushProperty =
            DependencyProperty.Register(
                nameof(ProgressBrush),
                typeof(Brush),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(36, 186, 255)), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TrackBrushProperty =
            DependencyProperty.Register(
                nameof(TrackBrush),
                typeof(Brush),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(245, 246, 250)), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Alpha 51 over white and over black makes boundaries translucent white once passed and
        /// translucent black while pending.
        /// </summary>
        public static readonly DependencyProperty CompletedSeparatorBrushProperty =
            DependencyProperty.Register(
                nameof(CompletedSeparatorBrush),
                typeof(Brush),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(51, 255, 255, 255)), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PendingSeparatorBrushProperty =
            DependencyProperty.Register(
                nameof(PendingSeparatorBrush),
                typeof(Brush),
                typeof(DiskHealthStageProgressBar),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(51, 0, 0, 0)), FrameworkPropertyMetadataOptions.AffectsRender));

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        public int StageCount
        {
            get => (int)GetValue(StageCountProperty);
            set => SetValue(StageCountProperty, value);
        }

        public DiskHealthTestStageType CurrentStage
        {
            get => (DiskHealthTestStageType)GetValue(CurrentStageProperty);
            set => SetValue(CurrentStageProperty, value);
        }

        public double StageProgress
        {
            get => (double)GetValue(StageProgressProperty);
            set => SetValue(StageProgressProperty, value);
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public double SeparatorThickness
        {
            get => (double)GetValue(SeparatorThicknessProperty);
            set => SetValue(SeparatorThicknessProperty, value);
        }

        public Brush ProgressBrush
        {
            get => (Brush)GetValue(ProgressBrushProperty);
            set => SetValue(ProgressBrushProperty, value);
        }

        public Brush TrackBrush
        {
            get => (Brush)GetValue(TrackBrushProperty);
            set => SetValue(TrackBrushProperty, value);
        }

        public Brush CompletedSeparatorBrush
        {
            get => (Brush)GetValue(CompletedSeparatorBrushProperty);
            set => SetValue(CompletedSeparatorBrushProperty, value);
        }

        public Brush PendingSeparatorBrush
        {
            get => (Brush)GetValue(PendingSeparatorBrushProperty);
            set => SetValue(PendingSeparatorBrushProperty, value);
        }

        /// <summary>
        /// Draws in a fixed order so later shapes paint over earlier ones: track, then fill, then
        /// separators on top of both.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            double width = ActualWidth;
            double height = ActualHeight;
            // Skips drawing before layout has given the control a size, or when it is collapsed to
            // zero.
            if (width <= 0 || height <= 0)
                return;

            // Track
            var trackRect = new Rect(0, 0, width, height);
            // A radius of half the height turns both ends into semicircles, giving the track and
            // the fill a pill shape.
            drawingContext.DrawRoundedRectangle(TrackBrush, null, trackRect, height / 2, height / 2);

            // Progress
            double progressWidth = width * ClampTo1();
            if (progressWidth > 0)
            {
                var progressRect = new Rect(0, 0, progressWidth, height);
                drawingContext.DrawRoundedRectangle(ProgressBrush, null, progressRect, height / 2, height / 2);
            }

            // Separator lines between stages
            int stageCount = StageCount;
            // With one stage or fewer there are no boundaries, so rendering ends after the fill.
            if (stageCount <= 1)
                return;

            double segmentWidth = width / stageCount;
            var currentStageType = CurrentStage;

            // Boundary i sits at the right edge of segment i; for width 400 and four stages the
            // lines fall at x = 100, 200 and 300.
            for (int i = 0; i < stageCount - 1; i++)
            {
                double lineX = segmentWidth * (i + 1);
                // Example with four stages, i = 2 and StageProgress 50: (2 + 0.5) / 4 = 0.625, so
                // this boundary switches to the completed brush once Progress reaches 0.625.
                double completionThreshold = (i + (StageProgress / 100)) / stageCount;

                // The index depends only on CurrentStage, so it is the same on every iteration.
                int stageIndex = GetStageIndex(currentStageType);
                bool isCompleted = i < stageIndex;
                bool isCurrent = i == stageIndex;

                Brush brush;
                // Boundaries before the current stage always use the completed brush, the current
                // stage's own right boundary switches when Progress reaches its threshold, and
                // later ones stay pending; for SequentialRead (index 2), boundaries 0 and 1 are
                // completed and boundary 2 depends on the threshold.
                if (isCompleted)
                    brush = CompletedSeparatorBrush;
                else if (isCurrent && Progress >= completionThreshold)
                    brush = CompletedSeparatorBrush;
                else
                    brush = PendingSeparatorBrush;

                // A pen is built per boundary because the chosen brush can differ from one
                // boundary to the next.
                var pen = new Pen(brush, SeparatorThickness);
                drawingContext.DrawLine(pen, new Point(lineX, 0), new Point(lineX, height));
            }
        }

        private double ClampTo1()
        {
            // Keeps the fill between zero width and the full track width whatever value Progress
            // holds.
            return Math.Max(0, Math.Min(1, Progress));
        }

        /// <summary>
        /// Maps the four stage values to segment indexes 0 to 3; any other value falls back to 0,
        /// which leaves no boundary completed outright.
        /// </summary>
        private int GetStageIndex(DiskHealthTestStageType stage)
        {
            switch (stage)
            {
                case DiskHealthTestStageType.RandomRead:
                    return 0;
                case DiskHealthTestStageType.RandomWrite:
                    return 1;
                case DiskHealthTestStageType.SequentialRead:
                    return 2;
                case DiskHealthTestStageType.SequentialWrite:
                    return 3;
                default:
                    return 0;
            }
        }
    }
}
