/*
 * Defines two small messages: one holds a command code, and a protobuf contract holds a single
 * result code.
 */
using System;
using System.IO.Pipes;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Runtime.CompilerServices;
using System.IO.MemoryMappedFiles;

namespace WindowsPartitionManager.Helper
{
    public class RepairMsg
    {
        [Obfuscation(Exclude = true)]
        public Int32 Cmd { get; set; }
    }

    [ProtoContract]
    public class ScanResult
    {
        /// <summary>
        /// FixedSize stores Code as four raw bytes instead of a varint, so 500 encodes as a tag
        /// byte plus four bytes, five bytes in total.
        /// </summary>
        [ProtoMember(1,DataFormat = DataFormat.FixedSize)]
        [Obfuscation(Exclude = true)]
        public int Code { get; set; }
    }
}
