using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public partial class SmartInfoHelper
    {
        /// <summary>
        /// One SMART attribute row, as the attribute table of the SMART database or the drive's
        /// failure-predict data gives it.
        /// </summary>
        public class SmartInfo
        {
            public long Id { get; set; }
            public string AttributeName { get; set; }
            public long Flags { get; set; }
            public string ValueHex { get; set; }
            public long Current { get; set; }
            public long Worst { get; set; }
            public long Thresh { get; set; }
            public string TypeStrings { get; set; }
            public string UpdatedStrings { get; set; }
            public string WhenFailedStrings { get; set; }
            public string RawType { get; set; }
            public string RawString { get; set; }
            public string RawStrings { get; set; }
            /// <summary>
            /// The raw value, six bytes little-endian.
            /// </summary>
            public long Raw { get; set; }
            /// <summary>
            /// The raw value, as the read-error, uncorrectable-sector and head-flying descriptions
            /// read it.
            /// </summary>
            public long RawValue => Raw;
            /// <summary>
            /// The raw value, as the temperature, read-retry and power-loss descriptions read it.
            /// </summary>
            public long WorstRaw => Raw;
        }

        /// <summary>
        /// An attribute row as it is shown.
        /// </summary>
        public class ShowSmartInfo : SmartInfo
        {
        }

        /// <summary>
        /// A disk as the SMART tool addresses it.
        /// </summary>
        public class DiskInfo
        {
            /// <summary>
            /// The connection kind, such as NVMe, USB3.0 or 1394.
            /// </summary>
            public string Type { get; set; }
            public int DiskIndex { get; set; }
            /// <summary>
            /// RAID, SATA and so on.
            /// </summary>
            public string BusType { get; set; }
            /// <summary>
            /// N/A for a RAID volume that is not striped.
            /// </summary>
            public string StripSize { get; set; }
            public string Letter { get; set; }
            public string DiskId { get; set; }
            public string VendorId { get; set; }
            /// <summary>
            /// The model name without padding; the SMART database is keyed by it.
            /// </summary>
            public string CleanModel { get; set; }
            public string FirmwareRevision { get; set; }
            public DiskMediaType MediaType { get; set; }
            public double Temperature { get; set; }
        }

        /// <summary>
        /// The columns of a stored attribute row, by smartctl device type: where each of the
        /// thirteen sits in a row object of the tool's attribute table, null where the row has
        /// none. Every type stores its rows alike.
        /// </summary>
        private static class heads_templates
        {
            public static class templates
            {
                private static readonly string[] Columns =
                {
                    "id", "name", "flags.value", null, "value", "worst", "thresh",
                    null, null, "when_failed", null, "raw.string", "raw.value"
                };

                public static readonly string[] ata = Columns;
                public static readonly string[] ac = Columns;
                public static readonly string[] sa = Columns;
                public static readonly string[] csmi = Columns;
                public static readonly string[] sunsplice = Columns;
                public static readonly string[] vsx = Columns;
                public static readonly string[] asmedia = Columns;
                public static readonly string[] jmb39x = Columns;
                public static readonly string[] jms56x = Columns;
                public static readonly string[] marvell = Columns;
                public static readonly string[] realtek = Columns;
                public static readonly string[] sat = Columns;
                public static readonly string[] scsi = Columns;
                public static readonly string[] sssp = Columns;
            }
        }
    }
}
