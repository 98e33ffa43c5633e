/*
 * Summarises one health test: whether it runs, its profile and current stage, two instability
 * totals, the number of completed stages and the device, each tagged with a snake_case DataMember
 * name.
 */
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskHelathTestModels
{
    public class DiskHealthTestOverviewInfo
    {
        /// <summary>
        /// Running is declared as an int rather than a bool.
        /// </summary>
        [DataMember(Name = "running")]
        public int Running { get; set; }

        [DataMember(Name = "profile")]
        public DiskHealthTestProfileType Profile { get; set; }

        [DataMember(Name = "current_stage")]
        public DiskHealthTestStageType Current_stage { get; set; }

        [DataMember(Name = "total_instability")]
        public double Total_instability { get; set; }

        [DataMember(Name = "total_speed_instability")]
        public double Total_speed_instability { get; set; }

        [DataMember(Name = "completed_stage_count")]
        public int Completed_stage_count { get; set; }

        [DataMember(Name = "device")]
        public string Device { get; set; }
    }
}
