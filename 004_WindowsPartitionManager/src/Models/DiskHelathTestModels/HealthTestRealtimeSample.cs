/*
 * Holds one live reading during a health test: temperature, speed, the stage it belongs to and how
 * far that stage has gone, along with speed bounds and optional access-time and IOPS averages.
 * DiskHealthTestStageMetricsInfo.ProcessedSpeedCurve is a list of these.
 */
namespace WindowsPartitionManager.Models.DiskHelathTestModels
{
    public class HealthTestRealtimeSample
    {
        private double temperature;
        private double speed;
        private DiskHealthTestStageType stage;
        private double stageProgress;

        public double Temperature
        {
            get { return temperature; }
            set { temperature = value; }
        }

        public double Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public DiskHealthTestStageType Stage
        {
            get { return stage; }
            set { stage = value; }
        }

        public double StageProgress
        {
            get { return stageProgress; }
            set { stageProgress = value; }
        }

        /// <summary>
        /// Lowest and highest speed the application saw around this reading, in MB/s.
        /// </summary>
        public double ApplicationVisibleMinimumSpeed { get; set; }

        public double ApplicationVisibleMaximumSpeed { get; set; }

        /// <summary>
        /// Nullable, so a reading without access-time or IOPS data stays null rather than reading
        /// as 0.
        /// </summary>
        public double? AverageAccessTimeMs { get; set; }

        public double? AverageIops { get; set; }
    }
}
