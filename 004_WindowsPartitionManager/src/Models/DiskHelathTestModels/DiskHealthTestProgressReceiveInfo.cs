/*
 * Holds one progress snapshot: overall and stage progress, the current stage, and the latest
 * temperature and speed readings, each tagged with a snake_case DataMember name.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskHelathTestModels
{
    public class DiskHealthTestProgressReceiveInfo
    {
        /// <summary>
        /// No range is enforced on Overall_progress or Stage_progress here.
        /// </summary>
        [DataMember(Name = "overall_progress")]
        public double Overall_progress { get; set; }

        [DataMember(Name = "current_stage")]
        public DiskHealthTestStageType Current_stage { get; set; }

        [DataMember(Name = "latest_temp_c")]
        public double Latest_temp_c { get; set; }

        [DataMember(Name = "latest_speed_mib_s")]
        public double Latest_speed_mib_s { get; set; }

        [DataMember(Name = "stage_progress")]
        public double Stage_progress { get; set; }
    }
}
