using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Text;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// A published block is its whole byte count (4 bytes, the count included) followed by the
    /// result as UTF-8 JSON.
    /// </summary>
    public static class DiskResultSerializer
    {
        public static DiskReturnResult<List<DiskInfo>> Deserialize(byte[] buffer)
        {
            return FromBlock<DiskReturnResult<List<DiskInfo>>>(buffer);
        }

        public static T FromBlock<T>(byte[] buffer)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(buffer, sizeof(uint), buffer.Length - sizeof(uint)));
        }

        /// <summary>
        /// The byte count of the block at the start of the shared memory.
        /// </summary>
        public static long GetLength(this MemoryMappedFile file)
        {
            using (var accessor = file.CreateViewAccessor(0, sizeof(uint), MemoryMappedFileAccess.Read))
            {
                return accessor.ReadUInt32(0);
            }
        }

        public static T GetObject<T>(this MemoryMappedFile file)
        {
            using (var accessor = file.CreateViewAccessor(0, file.GetLength(), MemoryMappedFileAccess.Read))
            {
                accessor.ReadObject(0, out T value);
                return value;
            }
        }

        public static void ReadObject<T>(this MemoryMappedViewAccessor accessor, long position, out T value)
        {
            var buffer = new byte[accessor.ReadUInt32(position)];
            accessor.ReadArray(position, buffer, 0, buffer.Length);
            value = FromBlock<T>(buffer);
        }
    }
}
