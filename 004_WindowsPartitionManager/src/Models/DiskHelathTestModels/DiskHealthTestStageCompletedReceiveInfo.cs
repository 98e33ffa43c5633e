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
    }
}
