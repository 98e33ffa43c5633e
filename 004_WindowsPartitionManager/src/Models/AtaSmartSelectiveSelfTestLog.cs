/*
 * Groups a revision, a span table, flags and a resume delay in minutes; the Table list starts null
 * until something assigns it.
 */
using System;
using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    public class AtaSmartSelectiveSelfTestLog
    {
        public int Revision { get; set; }
        public List<AtaSelectiveSelfTestItem> Table { get; set; }
        public AtaSelectiveSelfTestFlags Flags { get; set; }
        public int Power_up_scan_resume_minutes { get; set; }
    }
}
