/*
 * Declares managed views of two existing COM interfaces, identified by their GUIDs: progress items
 * that each carry a description and first, last and count block numbers, and a collection of such
 * items. It also declares bit flags for limiting a Windows job object. The runtime supplies no
 * implementation for these interfaces; each call passes to the COM object behind the interface.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The interface keeps the default dual type, so its vtable follows declaration order and
    /// members must stay in their places.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [SuppressUnmanagedCodeSecurity]
    [Guid("2C941FD5-975B-59BE-A960-9A2A262853A5")]
    public interface IProgressItem
    {
        [DispId(1)]
        string Description
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        [DispId(2)]
        uint FirstBlock { get; }
        [DispId(3)]
        uint LastBlock { get; }
        [DispId(4)]
        uint BlockCount { get; }
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [SuppressUnmanagedCodeSecurity]
    [Guid("2C941FD7-975B-59BE-A960-9A2A262853A5")]
    public interface IProgressItems
    {
        /// <summary>
        /// DispId -4 is the standard new-enum id, which lets foreach walk the collection through
        /// this method.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        [DispId(-4)]
        IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes the indexer the default member.
        /// </summary>
        [DispId(0)]
        IProgressItem this[int Index] { get; }

        [DispId(1)]
        int Count { get; }

        [DispId(2)]
        IProgressItem ProgressItemFromBlock(uint block);

        [DispId(3)]
        IProgressItem ProgressItemFromDescription(string Description);

        [DispId(4)]
        IEnumProgressItems EnumProgressItems { get; }
    }

    /// <summary>
    /// Each flag is one bit, so flags combine with OR: KILL_ON_JOB_CLOSE with BREAKAWAY_OK gives
    /// 0x2800.
    /// </summary>
    [Flags]
    public enum JobLimitFlags : uint
    {
        JOB_OBJECT_LIMIT_WORKINGSET = 0x1,
        JOB_OBJECT_LIMIT_PROCESS_TIME = 0x2,
        JOB_OBJECT_LIMIT_JOB_TIME = 0x4,
        JOB_OBJECT_LIMIT_ACTIVE_PROCESS = 0x8,
        JOB_OBJECT_LIMIT_AFFINITY = 0x10,
        JOB_OBJECT_LIMIT_PRIORITY_CLASS = 0x20,
        JOB_OBJECT_LIMIT_PRESERVE_JOB_TIME = 0x40,
        JOB_OBJECT_LIMIT_SCHEDULING_CLASS = 0x80,
        JOB_OBJECT_LIMIT_PROCESS_MEMORY = 0x100,
        JOB_OBJECT_LIMIT_JOB_MEMORY = 0x200,
        JOB_OBJECT_LIMIT_DIE_ON_UNHANDLED_EXCEPTION = 0x400,
        JOB_OBJECT_LIMIT_BREAKAWAY_OK = 0x800,
        JOB_OBJECT_LIMIT_SILENT_BREAKAWAY_OK = 0x1000,
        JOB_OBJECT_LIMIT_KILL_ON_JOB_CLOSE = 0x2000,
        JOB_OBJECT_LIMIT_SUBSET_AFFINITY = 0x4000,
        JOB_OBJECT_LIMIT_JOB_MEMORY_LOW = 0x8000,
    }
}
