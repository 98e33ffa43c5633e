namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// Values of ConfigurableChartSeries.SeriesRole.
    /// </summary>
    public static class ConfigurableChartSeriesRoles
    {
        /// <summary>
        /// A series drawn for reference, worked out from the others; it gives no raw points to the
        /// derived overlays.
        /// </summary>
        public const string DerivedReference = "DerivedReference";
    }
}
