/*
 * Protobuf message with a file count and a total file size, both written as fixed 8-byte values.
 */
using ProtoBuf;

namespace WindowsPartitionManager.Models {
    [ProtoContract]
    public class SmallMemoryInfo {
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public ulong FileCount {
            get;
            set;
        }

        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public ulong TotalFileSize {
            get;
            set;
        }
    }
}
