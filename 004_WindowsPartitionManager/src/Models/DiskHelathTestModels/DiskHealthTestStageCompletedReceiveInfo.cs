using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskHelathTestModels
{
    /// <summary>
    /// Sent when a stage finishes: a summary of the run plus one metrics entry per stage.
    /// </summary>
    public class DiskHealthTestStageCompletedReceiveInfo
    {
        [DataMember(Name = "overview")]
        public DiskHealthTestOverviewInfo Overview { get; set; }

        [DataMember(Name = "stages")]
        public List<DiskHealthTestStageMetricsInfo> Stages { get; set; }

        /// <summary>
        /// Zero-based number of the stage that completed, in the order the engine runs them.
        /// </summary>
        [DataMember(Name = "stage_id")]
        public int StageId { get; set; }

        /// <summary>
        /// The metrics of the stage that completed.
        /// </summary>
        [DataMember(Name = "data")]
        public DiskHealthTestStageMetricsInfo Data { get; set; }
    }
}
