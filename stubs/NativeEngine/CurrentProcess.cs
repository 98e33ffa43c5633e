// Stand-in for the native repair engine's shared work state: no engine ships here, so nothing is
// repaired and a repair never reports Success.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;

namespace NativeEngine
{
    public static class CurrentProcess
    {
        public static MemoryMappedFile MemWorkMapFile { get; set; }

        public static MemoryMappedViewStream ShWorkView { get; set; }

        public static ulong ExtenValue { get; set; }

        public static ulong StepProcessValue { get; set; }

        public static ulong SchedulePartition { get; set; }

        public static bool Success { get; set; }

        public static bool Written { get; set; }

        public static CommandStateInfo CommandState { get; } = new CommandStateInfo();

        /// <summary>
        /// Records a work result and hands it back.
        /// </summary>
        public static int AddWork(int code)
        {
            Trace.WriteLine("Repair engine work result: " + code);
            return code;
        }

        public static void RestartOneStep()
        {
            StepProcessValue = 0;
        }

        public static void RepairPart(List<Tuple<ulong, ulong>> partitions)
        {
            Trace.WriteLine("Repair engine absent, partitions not created: " + partitions.Count);
        }

        public static void PostData(IntPtr disk, int flags)
        {
            Trace.WriteLine("Repair engine absent, nothing written.");
        }

        public class CommandStateInfo
        {
            public bool CanCommand { get; set; }

            public int CommandState { get; set; }
        }
    }
}
