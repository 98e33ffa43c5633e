/*
 * Protobuf message holding one result code, written as fixed 4 bytes.
 */
using ProtoBuf;
namespace WindowsPartitionManager.Models
{
    [ProtoContract]
    public class ScanResult
    {
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public int Code { get; set; }
    }
}
