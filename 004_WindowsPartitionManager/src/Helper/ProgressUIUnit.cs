namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The progress the PE screens show, in percent.
    /// </summary>
    public class ProgressUIUnit
    {
        public static ProgressUIUnit Instance { get; } = new ProgressUIUnit();

        public double PrgValue { get; set; }

        /// <summary>
        /// A track's progress as the percent shown, which becomes PrgValue.
        /// </summary>
        public double GetValue(int progress)
        {
            PrgValue = progress * 100.0 / TrackNodeProgress.TotalProgressValue;
            return PrgValue;
        }
    }
}
