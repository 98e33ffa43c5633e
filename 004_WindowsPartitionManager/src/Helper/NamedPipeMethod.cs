/*
 * Describes a partition repair request: a signed command byte, a disk id string, and lists of
 * partitions to create and to delete.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.IO.MemoryMappedFiles;

namespace WindowsPartitionManager.Helper
{
    public class RepairLostMethod
    {
        [Obfuscation(Exclude = true)]
        public sbyte Cmd { get; set; }

        [Obfuscation(Exclude = true)]
        public string Disk_id { get; set; }

        /// <summary>
        /// Each created partition carries its start offset, its length, whether it is a main
        /// partition, and a health flag.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public List<CreatePartition> Create_partitions { get; set; }

        [Obfuscation(Exclude = true)]
        public List<DeletePartition> Delete_partitions { get; set; }
    }

    public class CreatePartition
    {
        [Obfuscation(Exclude = true)]
        public UInt64 Start_offset { get; set; }

        [Obfuscation(Exclude = true)]
        public UInt64 Offset_length { get; set; }

        [Obfuscation(Exclude = true)]
        public bool Is_mainpartition { get; set; }

        [Obfuscation(Exclude = true)]
        public bool Health { get; set; }
    }

    /// <summary>
    /// A deletion is identified only by its start offset.
    /// </summary>
    public class DeletePartition
    {
        [Obfuscation(Exclude = true)]
        public UInt64 Start_offset { get; set; }
    }
}
