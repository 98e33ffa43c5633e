/*
 * Holds the settings for a chart overlay made of an average line, an abnormal line and a shaded
 * reference range: on/off flags, brushes, stroke thicknesses, dash patterns, label templates and
 * label alignments. It derives from BindableBase. As written, each bool getter returns true, each
 * other getter returns its type's default (null for Brush, DoubleCollection and string, 0.0 for
 * double, the zero value of the enum), and each setter ignores the value it is given. Reading a
 * property after assigning it therefore gives back the constant, not the assigned value.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media;
using TS.MvvmLight;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// Sealed, so code cannot change how these properties behave by deriving from this class.
    /// </summary>
    public sealed class ConfigurableChartDerivedOverlaySettings : BindableBase
    {
        /// <summary>
        /// Backing fields, one for each public property with the matching name; none of the
        /// accessors below reads or writes them.
        /// </summary>
        private bool _isEnabled;
        private bool _showAverageLine;
        private bool _showAbnormalLine;
        private bool _showReferenceRange;
        private bool _useSecondaryValues;
        private Brush _averageStroke;
        private Brush _abnormalStroke;
        private Brush _referenceRangeFill;
        private double _averageThickness;
        private double _abnormalThickness;
        private DoubleCollection _averageDashArray;
        private DoubleCollection _abnormalDashArray;
        private string _averageLabelTemplate;
        private string _abnormalLabelTemplate;
        private ConfigurableGuideLabelAlignment _averageLabelAlignment;
        private ConfigurableGuideLabelAlignment _abnormalLabelAlignment;

        /// <summary>
        /// The getter returns true even after false is assigned, because the setter does nothing.
        /// </summary>
        public bool IsEnabled
        {
            // NoInlining keeps each accessor a separate method call at run time rather than
            // letting the JIT inline it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool ShowAverageLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Like ShowAverageLine, this reads as true no matter what was assigned.
        /// </summary>
        public bool ShowAbnormalLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public bool ShowReferenceRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Returns true, so any consumer that branches on it always takes the secondary-values
        /// path.
        /// </summary>
        public bool UseSecondaryValues
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Returns null, the default for the reference type Brush, so callers must handle a null
        /// stroke.
        /// </summary>
        public Brush AverageStroke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(Brush);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public Brush AbnormalStroke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(Brush);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Returns null in the same way as the two stroke brushes.
        /// </summary>
        public Brush ReferenceRangeFill
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(Brush);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Returns 0.0, so a consumer that uses this directly as a stroke width gets a zero-width
        /// line.
        /// </summary>
        public double AverageThickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(double);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public double AbnormalThickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(double);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Returns null rather than an empty DoubleCollection, so callers must check for null
        /// before enumerating it.
        /// </summary>
        public DoubleCollection AverageDashArray
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(DoubleCollection);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public DoubleCollection AbnormalDashArray
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(DoubleCollection);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Returns null, so any formatting of the label must handle a null template.
        /// </summary>
        public string AverageLabelTemplate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string AbnormalLabelTemplate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Returns default(ConfigurableGuideLabelAlignment), the enum value that is numerically 0.
        /// </summary>
        public ConfigurableGuideLabelAlignment AverageLabelAlignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(ConfigurableGuideLabelAlignment);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public ConfigurableGuideLabelAlignment AbnormalLabelAlignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(ConfigurableGuideLabelAlignment);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Sets nothing, so the fields keep their CLR defaults: false, null and 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigurableChartDerivedOverlaySettings()
        {
        }
    }
}
