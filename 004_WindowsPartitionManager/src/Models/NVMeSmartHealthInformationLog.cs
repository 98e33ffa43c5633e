/*
 * Flat model of an NVMe SMART and health information log. Small readings such as warning bits,
 * temperature and percentages are int. Counters like data units, host commands, power-on hours and
 * error counts are long, so values above int's 2,147,483,647 still fit.
 */
using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    public class NvmeSmartHealthInformationLog
    {
        /// <summary>
        /// Kept as one int, so callers must mask out any individual warning bits themselves.
        /// </summary>
        public int Critical_warning { get; set; }
        public int Temperature { get; set; }
        public int Available_spare { get; set; }
        public int Available_spare_threshold { get; set; }
        public int Percentage_used { get; set; }
        public long Data_units_read { get; set; }
        public long Data_units_written { get; set; }
        public long Host_reads { get; set; }
        public long Host_writes { get; set; }
        public long Controller_busy_time { get; set; }
        public long Power_cycles { get; set; }
        public long Power_on_hours { get; set; }
        public long Unsafe_shutdowns { get; set; }
        public long Media_errors { get; set; }
        public long Num_err_log_entries { get; set; }
        public long Warning_temp_time { get; set; }
        public long Critical_comp_time { get; set; }
        /// <summary>
        /// Starts null because the property has no initializer.
        /// </summary>
        public List<int> Temperature_sensors { get; set; }
        /// <summary>
        /// How often the drive entered thermal management at the first and second threshold, and
        /// the seconds it spent there.
        /// </summary>
        public long Thermal_temp1_transition_count { get; set; }
        public long Thermal_temp2_transition_count { get; set; }
        public long Thermal_temp1_total_time { get; set; }
        public long Thermal_temp2_total_time { get; set; }
    }
}
