/*
 * Carries what one stage of a disk health test reports: the stage, its state and progress, a block
 * of temperature statistics, a parallel block of speed statistics with its own sample count and
 * ready value, the stage duration, optional throughput, access-time and IOPS averages, and a
 * processed speed curve. It only stores values and computes or checks none of them, so agreement
 * between a mean, its band and its sample count rests on whoever fills the object.
 * ProcessedSpeedCurve is never created here and stays null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskHelathTestModels
{
    /// <summary>
    /// Every backing field starts at its type's default, so an object that was never filled reports
    /// Stage and State as their zero enum values and every count and statistic as 0.
    /// </summary>
    public class DiskHealthTestStageMetricsInfo
    {
        private DiskHealthTestStageType stage;
        private DiskHealthTestStageStateType state;
        /// <summary>
        /// Stored as given; this class neither clamps nor scales the value.
        /// </summary>
        private double progress;
        /// <summary>
        /// Number of samples behind the temperature fields; speedSampleCount does the same for the
        /// speed fields, and since the two are set independently they need not match.
        /// </summary>
        private int sampleCount;
        /// <summary>
        /// Kept as an int to match its key metrics_ready; this class attaches no meaning to
        /// particular values.
        /// </summary>
        private int metricsReady;
        private double meanC;
        private double stddevC;
        private double cv;
        /// <summary>
        /// The abnormal threshold and the normal band sit beside the observed minimum and maximum
        /// in tempMinC and tempMaxC, but nothing here compares them, so a maximum past the
        /// threshold is not marked by this class.
        /// </summary>
        private double abnormalThresholdC;
        private double normalLowC;
        private double normalHighC;
        private double tempMinC;
        private double tempMaxC;
        private int speedSampleCount;
        /// <summary>
        /// Same int form as metricsReady, for the speed block.
        /// </summary>
        private int speedMetricsReady;
        private double speedMeanMibS;
        private double speedStddevMibS;
        private double speedCv;
        private double speedAbnormalThresholdMibS;
        private double speedNormalLowMibS;
        private double speedNormalHighMibS;
        private double speedMinMibS;
        private double speedMaxMibS;
        private double durationSec;

        /// <summary>
        /// Stage and State are the only enum-typed members; how they are written depends on how the
        /// serializer handles enums.
        /// </summary>
        [DataMember(Name = "stage")]
        public DiskHealthTestStageType Stage
        {
            get { return stage; }
            set { stage = value; }
        }

        [DataMember(Name = "state")]
        public DiskHealthTestStageStateType State
        {
            get { return state; }
            set { state = value; }
        }

        [DataMember(Name = "progress")]
        public double Progress
        {
            get { return progress; }
            set { progress = value; }
        }

        [DataMember(Name = "sample_count")]
        public int Sample_count
        {
            get { return sampleCount; }
            set { sampleCount = value; }
        }

        [DataMember(Name = "metrics_ready")]
        public int Metrics_ready
        {
            get { return metricsReady; }
            set { metricsReady = value; }
        }

        [DataMember(Name = "mean_c")]
        public double Mean_c
        {
            get { return meanC; }
            set { meanC = value; }
        }

        [DataMember(Name = "stddev_c")]
        public double Stddev_c
        {
            get { return stddevC; }
            set { stddevC = value; }
        }

        [DataMember(Name = "cv")]
        public double Cv
        {
            get { return cv; }
            set { cv = value; }
        }

        [DataMember(Name = "abnormal_threshold_c")]
        public double Abnormal_threshold_c
        {
            get { return abnormalThresholdC; }
            set { abnormalThresholdC = value; }
        }

        [DataMember(Name = "normal_low_c")]
        public double Normal_low_c
        {
            get { return normalLowC; }
            set { normalLowC = value; }
        }

        [DataMember(Name = "normal_high_c")]
        public double Normal_high_c
        {
            get { return normalHighC; }
            set { normalHighC = value; }
        }

        [DataMember(Name = "temp_min_c")]
        public double Temp_min_c
        {
            get { return tempMinC; }
            set { tempMinC = value; }
        }

        [DataMember(Name = "temp_max_c")]
        public double Temp_max_c
        {
            get { return tempMaxC; }
            set { tempMaxC = value; }
        }

        [DataMember(Name = "speed_sample_count")]
        public int Speed_sample_count
        {
            get { return speedSampleCount; }
            set { speedSampleCount = value; }
        }

        [DataMember(Name = "speed_metrics_ready")]
        public int Speed_metrics_ready
        {
            get { return speedMetricsReady; }
            set { speedMetricsReady = value; }
        }

        [DataMember(Name = "speed_mean_mib_s")]
        public double Speed_mean_mib_s
        {
            get { return speedMeanMibS; }
            set { speedMeanMibS = value; }
        }

        [DataMember(Name = "speed_stddev_mib_s")]
        public double Speed_stddev_mib_s
        {
            get { return speedStddevMibS; }
            set { speedStddevMibS = value; }
        }

        [DataMember(Name = "speed_cv")]
        public double Speed_cv
        {
            get { return speedCv; }
            set { speedCv = value; }
        }

        [DataMember(Name = "speed_abnormal_threshold_mib_s")]
        public double Speed_abnormal_threshold_mib_s
        {
            get { return speedAbnormalThresholdMibS; }
            set { speedAbnormalThresholdMibS = value; }
        }

        [DataMember(Name = "speed_normal_low_mib_s")]
        public double Speed_normal_low_mib_s
        {
            get { return speedNormalLowMibS; }
            set { speedNormalLowMibS = value; }
        }

        [DataMember(Name = "speed_normal_high_mib_s")]
        public double Speed_normal_high_mib_s
        {
            get { return speedNormalHighMibS; }
            set { speedNormalHighMibS = value; }
        }

        [DataMember(Name = "speed_min_mib_s")]
        public double Speed_min_mib_s
        {
            get { return speedMinMibS; }
            set { speedMinMibS = value; }
        }

        [DataMember(Name = "speed_max_mib_s")]
        public double Speed_max_mib_s
        {
            get { return speedMaxMibS; }
            set { speedMaxMibS = value; }
        }

        /// <summary>
        /// Stored as a double, so fractional seconds are kept.
        /// </summary>
        [DataMember(Name = "duration_sec")]
        public double Duration_sec
        {
            get { return durationSec; }
            set { durationSec = value; }
        }

        /// <summary>
        /// Throughput of the stage as processed by the engine, in MB/s; null when not measured.
        /// </summary>
        [DataMember(Name = "process_throughput_mbps")]
        public double? ProcessThroughputMBps { get; set; }

        /// <summary>
        /// Nullable like ProcessThroughputMBps, so a stage without access-time data stays null
        /// instead of appearing as 0 ms; the non-nullable statistics above cannot make that
        /// distinction.
        /// </summary>
        [DataMember(Name = "average_access_time_ms")]
        public double? AverageAccessTimeMs { get; set; }

        /// <summary>
        /// Follows the same null rule as AverageAccessTimeMs.
        /// </summary>
        [DataMember(Name = "average_iops")]
        public double? AverageIops { get; set; }

        /// <summary>
        /// The stage's speed curve after smoothing, one sample a step.
        /// </summary>
        [DataMember(Name = "processed_speed_curve")]
        public List<HealthTestRealtimeSample> ProcessedSpeedCurve { get; set; }
    }
}
