/*
 * Progress counts and byte totals, marked for protobuf as fields 1 to 4 in fixed-width encoding
 * and tagged with lower-case data-member names.
 */
using ProtoBuf;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models {
    [ProtoContract]
    public class ProgressInfo {
        /// <summary>
        /// FixedSize writes this int as 4 bytes and the longs below as 8, whatever the value,
        /// rather than as varints.
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "progress")]
        public int Progress {
            get;
            set;
        }

        [DataMember(Name = "total")]
        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public int Total {
            get;
            set;
        }

        [ProtoMember(3, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "currentbyte")]
        public long Currentbyte {
            get;
            set;
        }

        /// <summary>
        /// The data-member name here is total_unlocated_size, not one matching Totalbyte.
        /// </summary>
        [ProtoMember(4, DataFormat = DataFormat.FixedSize)]
        [DataMember(Name = "total_unlocated_size")]
        public long Totalbyte {
            get;
            set;
        }
    }
}
