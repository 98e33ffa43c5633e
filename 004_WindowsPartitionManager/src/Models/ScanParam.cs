/*
 * Defines protobuf-net messages for scan requests: ScanParam with indexes, type codes, folders and
 * nested disk, volume and search objects; SpecialScanParam with an id, a type and two folders;
 * ScanSearchParam with name and type filters and a size range. Field numbers, not property names,
 * identify values on the wire, so renumbering a member breaks exchange with any peer built on the
 * old numbers.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The ProtoInclude tags 12 to 15 share one number space with the member tags 1 to 11, so any
    /// new member or subtype must take a number not used by either.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(14, typeof(ScanSearchParam))]
    [ProtoInclude(15, typeof(PartitionInfo))]
    [ProtoInclude(12, typeof(DiskInfo))]
    [ProtoInclude(13, typeof(Volume))]
    public class ScanParam
    {
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        public int DiskIndex { get; set; }

        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public int PartitionIndex { get; set; }

        [ProtoMember(3, DataFormat = DataFormat.FixedSize)]
        public int ScanType { get; set; }

        [ProtoMember(4, DataFormat = DataFormat.FixedSize)]
        public int ScanDataType { get; set; }

        [ProtoMember(5)]
        public string Password { get; set; }

        [ProtoMember(6)]
        public string RawFolder { get; set; }

        [ProtoMember(7, DataFormat = DataFormat.FixedSize)]
        public uint ScanFileTypes { get; set; }

        [ProtoMember(8)]
        public string ScanFolder { get; set; }

        [ProtoMember(9)]
        public DiskInfo DiskInfo { get; set; }

        [ProtoMember(10)]
        public Volume PartitionInfo { get; set; }

        [ProtoMember(11)]
        public ScanSearchParam ScanSearch { get; set; }
    }

    [ProtoContract]
    public class SpecialScanParam
    {
        [ProtoMember(1)]
        public string Uuid { get; set; }

        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        public int ScanType { get; set; }

        [ProtoMember(3)]
        public string DBFolder { get; set; }

        [ProtoMember(4)]
        public string OutFolder { get; set; }
    }

    [ProtoContract]
    public class ScanSearchParam
    {
        /// <summary>
        /// protobuf-net writes nothing for an empty list, so after deserializing, a list that was
        /// empty or null arrives as null.
        /// </summary>
        [ProtoMember(1)]
        public List<string> FileTypes { get; set; }

        [ProtoMember(2)]
        public List<string> FileNames { get; set; }

        [ProtoMember(3)]
        public List<string> DirNames { get; set; }

        [ProtoMember(4, DataFormat = DataFormat.FixedSize)]
        public ulong FileMinSize { get; set; }

        [ProtoMember(5, DataFormat = DataFormat.FixedSize)]
        public ulong FileMaxSize { get; set; }
    }
}
