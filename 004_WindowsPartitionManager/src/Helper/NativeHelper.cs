/*
 * Turns queued partition tasks into DiskPart-style script text and native engine entries, then
 * runs those entries. ResumeCommands and UnDoCommands pick a builder for each task by its
 * operation. ConvertFormatTaskCommand appends script lines to the task's Source list.
 * BuildResizeMoveCommand reorders the task's backup rows and saves the disk as JSON.
 * BuildNativeInfo files NativeInfo entries into the static DicNativeCommands under the task's
 * index, and BuildNativeCommand later runs every filed entry in order, stopping at the first
 * failed main step. ConvertDiskInfo separately writes a whole-disk rebuild script into the shared
 * ConvertDptBuilder, and Reset swaps in empty collections between runs.
 */
using NLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using NativeEngine;

namespace WindowsPartitionManager.Helper
{
    public static partial class NativeHelper
    {
        /// <summary>
        /// Entries filed by BuildNativeInfo, keyed by task index. Each list holds that task's
        /// entries without repeats, as judged by List.Contains. BuildNativeCommand flattens the
        /// lists in the dictionary's enumeration order and runs them.
        /// </summary>
        public static Dictionary<int, List<NativeInfo>> DicNativeCommands = new Dictionary<int, List<NativeInfo>>();

        public static Dictionary<int, List<NativeInfo>> DicResumeNativeCommands = new Dictionary<int, List<NativeInfo>>();

        /// <summary>
        /// Holds the script that ConvertDiskInfo writes. Callers read it here because
        /// ConvertDiskInfo itself returns an empty string. Assigning a new builder through the
        /// setter replaces the shared one for every later caller.
        /// </summary>
        private static StringBuilder _convertDptBuilder = new StringBuilder();
        public static StringBuilder ConvertDptBuilder { get => _convertDptBuilder; set => _convertDptBuilder = value; }

        private static int _diskIndex = 0;

        public static int DiskIndex { get => _diskIndex; set => _diskIndex = value; }


        private static int _partitionIndex = 0;

        public static int PartitionIndex { get => _partitionIndex; set => _partitionIndex = value; }


        /// <summary>
        /// Starts a fresh run by assigning new, empty collections rather than clearing the old
        /// ones. Code that still holds the previous dictionary or builder keeps its contents.
        /// DicResumeNativeCommands is not touched here.
        /// </summary>
        public static void  Reset()
        {
            DiskIndex = 0;
            PartitionIndex = 0;
            DicNativeCommands = new Dictionary<int, List<NativeInfo>>();
            ConvertDptBuilder = new StringBuilder();
        }

        /// <summary>
        /// Prepares what an undo needs for a task, chosen by its operation. Resize and
        /// ResizeMaximum reread the partition's type id through ResizeUndo, and SplitPartition does
        /// the same through SplitUndo. The three resize-move operations rerun
        /// BuildResizeMoveCommand, and the two convert-type operations go to BuildConvertCommand.
        /// Every other operation, and any value not listed, does nothing.
        /// </summary>
        public static void UnDoCommands(TaskInfo task)
        {
            switch (task.Operation)
            {
                case PartitionOperation.ConvertPartitionType:
                    BuildConvertCommand(task, task.SourcePartition);

                    break;
                case PartitionOperation.Format:
                    break;
                case PartitionOperation.Delete:
                    break;
                case PartitionOperation.Resize:
                    // ResizeUndo files no entry. It only rereads partition.NumericId from WMI,
                    // here for the task's source partition.
                    BuildNativeInfo(task, NativeExcuteType.ResizeUndo, task.SourcePartition);
                    break;
                case PartitionOperation.Extend:
                    break;
                case PartitionOperation.Move:
                    break;
                case PartitionOperation.Create:
                    break;
                case PartitionOperation.CheckPartition:
                    break;
                case PartitionOperation.FormatDisk:
                    break;
                case PartitionOperation.ChangeId:
                    break;
                case PartitionOperation.ChangeTypeId:
                    break;
                case PartitionOperation.ChangeSerialNumber:
                    break;
                case PartitionOperation.ResizeEx:
                    // The swap of backup rows inside this call works from task.PartitionIndexes,
                    // whichever partition is passed.
                    BuildResizeMoveCommand(task, task.SourceDisk, task.SourcePartition);
                    break;
                case PartitionOperation.AligenPartition:
                    break;
                case PartitionOperation.ConvertMbr2Gpt:
                    break;
                case PartitionOperation.ConvertGpt2Mbr:
                    break;
                case PartitionOperation.DeletePartition:
                    break;
                case PartitionOperation.ConvertMbr2GptNoDataLoss:
                    break;
                case PartitionOperation.ConvertGpt2MbrNoDataLoss:
                    break;
                case PartitionOperation.SplitPartition:
                    // SplitUndo shares the ResizeUndo branch in BuildNativeInfo, so split and
                    // resize undo both just reread the type id.
                    BuildNativeInfo(task, NativeExcuteType.SplitUndo, task.SourcePartition);
                    break;
                case PartitionOperation.ResizeMaximum:
                    BuildNativeInfo(task, NativeExcuteType.ResizeUndo, task.SourcePartition);
                   
                    break;
                case PartitionOperation.ResizeMinimum:
                    break;
                case PartitionOperation.AllocateFreeSpace:
                    break;
                case PartitionOperation.DistributeFreeSpace:
                    break;
                case PartitionOperation.MultiResize:
                    BuildResizeMoveCommand(task, task.SourceDisk, task.SourcePartition);
                    break;
                case PartitionOperation.NtfsChkdsk:
                    break;
                case PartitionOperation.Fat32Chkdsk:
                    break;
                case PartitionOperation.Fat12Chkdsk:
                    break;
                case PartitionOperation.Fat16Chkdsk:
                    break;
                case PartitionOperation.ScanBadSector:
                    break;
                case PartitionOperation.Search3rdOS:
                    break;
                case PartitionOperation.ResizeResursion:
                    BuildResizeMoveCommand(task, task.SourceDisk, task.SourcePartition);
                    break;
                case PartitionOperation.PartitionProperty:
                    break;
                case PartitionOperation.DiskProperty:
                    break;
                case PartitionOperation.ConvertPartitionType2:
                    BuildConvertCommand(task, task.SourcePartition);
                    break;
                case PartitionOperation.CopyPartition:
                    break;
                case PartitionOperation.CopyDisk:
                    break;
                case PartitionOperation.PartitionProperty2:
                    break;
                case PartitionOperation.ReadOnly:
                    break;
                case PartitionOperation.RemoveReadOnly:
                    break;
                case PartitionOperation.Hide:
                    break;
                case PartitionOperation.UnHide:
                    break;
                case PartitionOperation.Wipe:
                    break;
                case PartitionOperation.MarkPartitionActive:
                    break;
                case PartitionOperation.DriveLetter:
                    break;
                case PartitionOperation.VolumeLabel:
                    break;
                case PartitionOperation.Property:
                    break;
                case PartitionOperation.AllFileSystemCheck:
                    break;
                case PartitionOperation.Undelete:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Prepares a task to run again by building its commands. Format appends script text to
        /// task.Source. Resize and ResizeMaximum file a Resize entry, Extend files an Extend entry
        /// and SplitPartition files a Split entry. MultiResize runs a resize-move for each
        /// partition named in task.MultiPartitions. Other operations build nothing.
        /// </summary>
        public static void ResumeCommands(TaskInfo task)
        {
            switch (task.Operation)
            {
                case PartitionOperation.ConvertPartitionType:
                    break;
                case PartitionOperation.Format:
                    ConvertFormatTaskCommand(task);
                    break;
                case PartitionOperation.Delete:
                    break;
                case PartitionOperation.Resize:
                    ConvertResizeTaskCommand(task);
                    break;
                case PartitionOperation.Extend:
                    ConvertExtendTaskCommand(task);
                    break;
                case PartitionOperation.Move:
                    break;
                case PartitionOperation.Create:
                    break;
                case PartitionOperation.CheckPartition:
                    break;
                case PartitionOperation.FormatDisk:
                    break;
                case PartitionOperation.ChangeId:
                    break;
                case PartitionOperation.ChangeTypeId:
                    break;
                case PartitionOperation.ChangeSerialNumber:
                    break;
                case PartitionOperation.ResizeEx:
                    break;
                case PartitionOperation.AligenPartition:
                    break;
                case PartitionOperation.ConvertMbr2Gpt:
                    break;
                case PartitionOperation.ConvertGpt2Mbr:
                    break;
                case PartitionOperation.DeletePartition:
                    break;
                case PartitionOperation.ConvertMbr2GptNoDataLoss:
                    break;
                case PartitionOperation.ConvertGpt2MbrNoDataLoss:
                    break;
                case PartitionOperation.SplitPartition:
                    ConvertSpiltTaskCommand(task);
                    break;
                case PartitionOperation.ResizeMaximum:
                    ConvertResizeTaskCommand(task);
                    break;
                case PartitionOperation.ResizeMinimum:
                    break;
                case PartitionOperation.AllocateFreeSpace:
                    break;
                case PartitionOperation.DistributeFreeSpace:
                    break;
                case PartitionOperation.MultiResize:
                    // Unlike the resize-move cases in UnDoCommands, this walks every matching
                    // partition instead of only task.SourcePartition.
                    ConvertMultiResizeTaskCommand(task);
                    break;
                case PartitionOperation.NtfsChkdsk:
                    break;
                case PartitionOperation.Fat32Chkdsk:
                    break;
                case PartitionOperation.Fat12Chkdsk:
                    break;
                case PartitionOperation.Fat16Chkdsk:
                    break;
                case PartitionOperation.ScanBadSector:
                    break;
                case PartitionOperation.Search3rdOS:
                    break;
                case PartitionOperation.ResizeResursion:
                    break;
                case PartitionOperation.PartitionProperty:
                    break;
                case PartitionOperation.DiskProperty:
                    break;
                case PartitionOperation.ConvertPartitionType2:
                    break;
                case PartitionOperation.CopyPartition:
                    break;
                case PartitionOperation.CopyDisk:
                    break;
                case PartitionOperation.PartitionProperty2:
                    break;
                case PartitionOperation.ReadOnly:
                    break;
                case PartitionOperation.RemoveReadOnly:
                    break;
                case PartitionOperation.Hide:
                    break;
                case PartitionOperation.UnHide:
                    break;
                case PartitionOperation.Wipe:
                    break;
                case PartitionOperation.MarkPartitionActive:
                    break;
                case PartitionOperation.DriveLetter:
                    break;
                case PartitionOperation.VolumeLabel:
                    break;
                case PartitionOperation.Property:
                    break;
                case PartitionOperation.AllFileSystemCheck:
                    break;
                case PartitionOperation.Undelete:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes a script that empties the first disk in the list, recreates its partitions,
        /// formats them and copies back their saved contents. Only diskInfoCollection[0] is read,
        /// so the list must hold at least one disk. The script goes into ConvertDptBuilder and the
        /// method returns an empty string, so callers read the builder afterwards.
        /// </summary>
        public static string ConvertDiskInfo(List<DiskInfo> diskInfoCollection)
        {
            // The builder is shared, so old text is cleared first. Each call replaces the previous
            // script rather than adding to it.
            if (ConvertDptBuilder.Length > 0)
            {
                ConvertDptBuilder.Clear();
            }
            ConvertDptBuilder.Append($"SELECT DISK {diskInfoCollection[0].Index}{Environment.NewLine}");
            ConvertDptBuilder.Append($"CLEAN{Environment.NewLine}");
            // Right after CLEAN, the disk is converted to the table type it already has: MBR stays
            // MBR and GPT stays GPT.
            ConvertDptBuilder.Append($"{(diskInfoCollection[0].PartitionType == PartitionType.MBR ? "CONVERT MBR" : "CONVERT GPT")}{Environment.NewLine}");
            // Reserved partitions get no delete line, but the others still use their 1-based place
            // in the full list. With a reserved partition first, the next one is deleted as
            // partition 2.
            foreach (var pinfo in diskInfoCollection[0].Partitions)
            {
                if(pinfo.IsSystemReserved)
                {
                    continue;
                }
                ConvertDptBuilder.Append($"SELECT PARTITION {diskInfoCollection[0].Partitions.IndexOf(pinfo)+1}{Environment.NewLine}");
                ConvertDptBuilder.Append($"DELETE PARTITION OVERRIDE{Environment.NewLine}");
            }

            // Recreation walks the list from last to first and skips reserved partitions, as the
            // delete pass did.
            for (var index = diskInfoCollection[0].Partitions.Count-1; index >-1; index--)
            {
                var pinfo = diskInfoCollection[0].Partitions[index];
                if (pinfo.IsSystemReserved)
                {
                    continue;
                }
                // 不是固定盘不能创建分区
                if(pinfo.DeviceType != DriveType.Fixed)
                {
                    continue;
                }

                // Size in MiB by integer division, e.g. 1610612736 bytes gives 1536. The FAT size
                // thresholds below compare against this value.
                ulong partitionSize = (ulong)pinfo.PartitionSize / 1024 / 1024;
                ulong partitionUsedSize = 0;
                string[] foldersToCopy = null;
                // Contents are saved only when the partition's path exists as a directory and
                // CreateNativeCopy into a new random folder under the temp path returns true. The
                // top-level folders and files of that copy then become foldersToCopy. Otherwise it
                // stays null and no copy lines are written.
                if (Directory.Exists(pinfo.NtfsPartionName))
                {
                    var path1 = Path.GetTempPath();
                    var path2 = Path.GetRandomFileName();
                    var path3 = System.IO.Path.Combine(path1, path2);
                    if (pinfo.CreateNativeCopy(path3))
                    {
                        DirectoryInfo tempdirectory = new DirectoryInfo($@"{pinfo.NtfsPartionName}");
                        partitionUsedSize = (ulong)NativeMethods.GetDirectorySize(tempdirectory, false);
                        foldersToCopy = Directory.GetDirectories(path3).Concat(Directory.GetFiles(path3)).ToArray();
                    }
                }
                long partitionOffset = (long)pinfo.PartitionOffset;
                // The IsActive value read here may be cleared by the file-system switch below.
                var isActive = pinfo.IsActive;

                var fileSystem = pinfo.FileSystem;
                ulong realLength = partitionUsedSize / 1024 / 1024;
                if (realLength == 0)
                {
                    realLength = partitionSize < 16 ? 1UL : 2UL;
                }
                else
                {
                    realLength = realLength < 16 ? 16 : ((realLength / 64) + 1) * 64;
                }

                var driveLetter = pinfo._driveLetter;

                // NTFS and plain FAT partitions are never marked active again. The other types
                // keep the IsActive value read above.
                switch (fileSystem)
                {
                    case FileSystemType.NTFS:
                        {
                            isActive = false;
                            break;

                        }
                    case FileSystemType.FAT:
                        {
                            // With quickFormat fixed at 0, the limits are 512 and 1024 MiB. On
                            // MBR, 300 MiB becomes FAT12, 800 MiB becomes FAT16 and 2048 MiB
                            // becomes FAT32. On GPT the FAT12 test is skipped, so 300 MiB becomes
                            // FAT16.
                            var quickFormat = 0;
                            if (diskInfoCollection[0].PartitionType == PartitionType.MBR && partitionSize < (quickFormat == 1 ? 9UL : 512UL))
                            {
                                fileSystem = FileSystemType.FAT12;
                            }
                            else if (partitionSize < (quickFormat == 1 ? 521UL : 1024UL))
                            {
                                fileSystem = FileSystemType.FAT16;
                            }
                            else
                            {
                                fileSystem = FileSystemType.FAT32;
                            }
                            isActive = false;
                            break;
                        }
                    case FileSystemType.FAT32:
                        {
                            break;
                        }
                    case FileSystemType.FAT16:
                        {
                            break;
                        }
                    case FileSystemType.FAT12:
                        {
                            break;
                        }
                    case FileSystemType.exFAT:
                        {
                            break;
                        }
                    case FileSystemType.UDF:
                        {
                            break;

                        }
                    default:
                        {

                            break;

                        }
                }
                // 不符合条件的文件系统格式化成NTFS
                if (fileSystem != FileSystemType.FAT12 && fileSystem != FileSystemType.FAT16 && fileSystem != FileSystemType.FAT32 && fileSystem != FileSystemType.NTFS && fileSystem != FileSystemType.exFAT)
                {
                    fileSystem = FileSystemType.NTFS;
                }

                // The partition number is the 1-based place in the list, as in the deletes above.
                ConvertDptBuilder.Append($"SELECT PARTITION {index + 1}{Environment.NewLine}");
                // Each case creates one primary partition at a byte offset. NTFS keeps its
                // recorded offset and adds NOERR only on GPT.
                switch (fileSystem)
                {
                    case FileSystemType.NTFS:
                        {
                            ConvertDptBuilder.Append($"CREATE PARTITION PRIMARY{(diskInfoCollection[0].PartitionType == PartitionType.MBR ? "" : " NOERR")} OFFSET={partitionOffset}{Environment.NewLine}");
                            break;
                        }
                    case FileSystemType.FAT32:
                        {
                            // FAT32 is the only type whose offset may be changed. On GPT, the
                            // first partition in the list goes to 1048576.
                            var offset = partitionOffset;
                            if (diskInfoCollection[0].PartitionType == PartitionType.GPT)
                            {
                                // On GPT the first partition in the list is placed at 1048576
                                // bytes. Any other keeps its recorded offset.
                                offset = index == 0 ? 1024 * 1024 : partitionOffset;
                            }
                            else
                            {
                                // On MBR, the first listed partition gets a 1 MiB start when its
                                // offset was a multiple of 1048576; an active one is given 1048576
                                // minus 32256. The floor check below then raises any offset at or
                                // below 1048576 to exactly 1048576, so 1016320 also ends as
                                // 1048576.
                                bool isFirstAlign = partitionOffset % (1024 * 1024) == 0;
                                offset = index == 0 && isFirstAlign ?
                                (isActive ? 1024 * 1024 - 32256 : 1024 * 1024) : partitionOffset;
                            }
                            if (offset <= 1024 * 1024)
                            {
                                offset = 1024 * 1024;
                            }
                            ConvertDptBuilder.Append($"CREATE PARTITION PRIMARY OFFSET={offset}{Environment.NewLine}");

                            break;
                        }
                    case FileSystemType.FAT16:
                        {
                            // FAT16, FAT12 and exFAT keep the recorded offset and add no NOERR.
                            ConvertDptBuilder.Append($"CREATE PARTITION PRIMARY OFFSET={partitionOffset}{Environment.NewLine}");
                            break;
                        }
                    case FileSystemType.FAT12:
                        {
                            ConvertDptBuilder.Append($"CREATE PARTITION PRIMARY OFFSET={partitionOffset}{Environment.NewLine}");
                            break;
                        }
                    case FileSystemType.exFAT:
                        {
                            ConvertDptBuilder.Append($"CREATE PARTITION PRIMARY OFFSET={partitionOffset}{Environment.NewLine}");
                            break;
                        }
                    default:
                        Common.LogManager.CommonLogger.Error($"怎么回事： {(int)fileSystem}");
                        break;
                }

                // An empty letter becomes *, and that * is also used as the target in the copy and
                // REMOVE LETTER lines below.
                driveLetter = string.IsNullOrEmpty(driveLetter) ? "*" : driveLetter;
                // GPT scripts add NOERR to the format line, so DiskPart goes on with the script if
                // that format fails.
                string diskPart = diskInfoCollection[0].PartitionType == PartitionType.MBR ? "" : " NOERR";
                string command = $"";

                // A non-empty SystemType names the file system to format with and overrides the
                // type chosen above. The label is quoted as given.
                if (!string.IsNullOrEmpty(pinfo.SystemType))
                {
                    command += $"FORMAT FS={pinfo.SystemType} LABEL=\"{pinfo._label}\" QUICK{diskPart}";
                }
                else
                {
                    command += $"FORMAT FS={fileSystem.ToString()} LABEL=\"{pinfo._label}\" QUICK{diskPart}";
                }

                // Order for each partition: select, create, assign letter, set the type id, mark
                // active if needed, format, copy, then hide.
                ConvertDptBuilder.Append($"ASSIGN LETTER={driveLetter}{Environment.NewLine}");
                // The type id written is the FileHelper.DefaultId entry looked up by the
                // partition's NumericId.
                ConvertDptBuilder.Append(isActive ? $"SET ID={FileHelper.DefaultId[pinfo.NumericId]}{Environment.NewLine}" : $"SET ID={FileHelper.DefaultId[pinfo.NumericId]}{Environment.NewLine}");
                ConvertDptBuilder.Append(isActive ? $"ACTIVE{Environment.NewLine}" : "");
                ConvertDptBuilder.Append($"{command}{Environment.NewLine}");

                if (isActive)
                {
                    if (ConvertDptBuilder.ToString().Contains("ACTIVE"))
                    {
                        ConvertDptBuilder.Replace("ACTIVE", "");
                    }
                }

                if (foldersToCopy != null && foldersToCopy.Length > 0)
                {
                    for (int i = 0; i < foldersToCopy.Length; i++)
                    {
                        // Folders are copied with robocopy /E, using processor count plus 4
                        // threads. Single files use a binary copy. Each item lands under its own
                        // name on the target letter.
                        ConvertDptBuilder.Append($"{(Directory.Exists(foldersToCopy[i]) ? $"robocopy \"{foldersToCopy[i]}\" \"{driveLetter}:\\{Path.GetFileName(foldersToCopy[i])}\" /E /MT:{Environment.ProcessorCount + 4}" : $"copy /y /b \"{foldersToCopy[i]}\" \"{driveLetter}:\\{Path.GetFileName(foldersToCopy[i])}\"")}{Environment.NewLine}");
                    }

                }

                // Hidden partitions lose the letter they were just given, after their contents
                // were copied to it, and are set to the HIDDEN form of the same id.
                if (pinfo._isHidden)
                {
                    ConvertDptBuilder.Append($"REMOVE LETTER={driveLetter}  NOERR{Environment.NewLine}");
                    ConvertDptBuilder.Append($"SET ID={FileHelper.DefaultId[pinfo.NumericId]} HIDDEN{Environment.NewLine}");
                }
            }

            return "";
        }

        /// <summary>
        /// Files a Split entry for the task. Split entries are built with Operation only and no
        /// ExcuteType.
        /// </summary>
        public static void ConvertSpiltTaskCommand(TaskInfo task)
        {
            BuildNativeInfo(task, NativeExcuteType.Split, task.SourcePartition);
        }

        /// <summary>
        /// Files one Resize entry per task index. A second call for the same task adds nothing if
        /// List.Contains finds an equal entry.
        /// </summary>
        public static void ConvertResizeTaskCommand(TaskInfo task)
        {
            BuildNativeInfo(task, NativeExcuteType.Resize, task.SourcePartition);
        }

        /// <summary>
        /// Files an Extend entry in the same way as Resize.
        /// </summary>
        public static void ConvertExtendTaskCommand(TaskInfo task)
        {
            BuildNativeInfo(task, NativeExcuteType.Extend, task.SourcePartition);
        }

        /// <summary>
        /// Runs BuildResizeMoveCommand once for each match between a disk partition's Index and the
        /// Id of an entry in task.MultiPartitions. A partition listed twice is processed twice, and
        /// ids that match no partition are ignored.
        /// </summary>
        public static void ConvertMultiResizeTaskCommand(TaskInfo task)
        {
            foreach (PartitionInfo target in task.SourceDisk.Partitions)
            {
                foreach (Models.MultiPartitionInfo multiTarget in task.MultiPartitions)
                {
                    if (target.Index == multiTarget.Id)
                    {
                        BuildResizeMoveCommand(task, task.SourceDisk, target);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs the partitions of two disks by equal Index and runs a resize-move for each pair
        /// with a fresh TaskInfo. Its ExtensionTarget is the target disk's map file, and the target
        /// disk is what gets serialized there. Path.Combine with one argument returns that path
        /// unchanged.
        /// </summary>
        public static void ConvertMultiResizeTaskCommand(DiskInfo sourceDisk, DiskInfo targetDisk)
        {
            foreach (PartitionInfo target in sourceDisk.Partitions)
            {
                foreach (PartitionInfo multiTarget in targetDisk.Partitions)
                {
                    if (target.Index == multiTarget.Index)
                    {
                        BuildResizeMoveCommand(new TaskInfo()
                        {
                            ExtensionTarget = Path.Combine(targetDisk.DiskMapFile),
                            OriginalTargetDisk = targetDisk,
                            SourceDisk = sourceDisk,
                        }, targetDisk, target);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to task.Source the script that selects the task's partition and formats it with
        /// task.FileSystem. FAT12, FAT16 and FAT32 add a RESIZE step when the computed start is
        /// under 1038336 bytes and the partition's Index is 0. UDF is formatted as NTFS, with
        /// RESIZE lines in some cases. A file system with no case appends nothing. The partition is
        /// selected by its 1-based place in sourceDisk.Partitions, so it must be in that list.
        /// </summary>
        public static void ConvertFormatTaskCommand(TaskInfo task)
        {

            var sourceDisk = task.SourceDisk;
            var sourcePartition = task.SourcePartition;
            // The start is the first partition's data offset plus its alignment size, e.g. 1048576
            // + 4096 gives 1052672. The disk must have at least one partition.
            var startLength = sourceDisk.Partitions[0].DataOffset + sourceDisk.Partitions[0].AlignmentSize;
            var sourcePartitionCount = sourceDisk.Partitions.Count;

            //MBR, skip last reserved
            if (sourceDisk.PartitionType == PartitionType.MBR && sourceDisk.ExtendPartition != null && sourceDisk.ExtendPartition.IsReserved)
            {
                sourcePartitionCount--;
            }

            //remark preresize count
            if (sourcePartition.Index < sourcePartitionCount && sourcePartition.AlignmentSize > 0)
            {
                // This is a ceiling division, but only once at least one full step exists. Shrink
                // 5 with alignment 2 gives 3. Shrink 1 with alignment 2 stays 0. An alignment size
                // of 0 adds no steps.
                var preResizeStep = sourcePartition.NoEndReservedShrinkSize / sourcePartition.AlignmentSize;
                if (preResizeStep > 0 && sourcePartition.NoEndReservedShrinkSize % sourcePartition.AlignmentSize > 0)
                {
                    preResizeStep++;
                }

                // Each counted step adds one alignment size, e.g. 3 steps of 4096 add 12288 bytes
                // to the start.
                startLength += (sourcePartition.AlignmentSize * (ulong)preResizeStep);
            }

            switch (task.FileSystem)
            {
                case FileSystemType.NTFS:
                    {
                        // NTFS needs no offset work: one select entry and one quick-format entry
                        // are added.
                        task.Source.Add($"SELECT DISK {sourceDisk.Index}{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}");
                        task.Source.Add($"FORMAT FS=NTFS QUICK LABEL=\"{task.LabelName}\" OVERRIDE NO_WARNING {(sourceDisk.PartitionType == PartitionType.MBR ? "" : $"{(task.Source.Count == 0 ? "NOERR" : "")}")}");
                        break;
                    }
                case FileSystemType.FAT32:
                    {
                        // The start adds the no-start-reserved shrink size, plus OffsetDiff except
                        // when Source is still empty and Index is 0. With startLength 1048576,
                        // shrink 0 and OffsetDiff 4096, this gives 1048576 for that first case and
                        // 1052672 otherwise.
                        var offset = task.Source.Count == 0 ? (sourcePartition.Index == 0 ? startLength + sourcePartition.NoStartReservedShrinkSize : startLength + sourcePartition.NoStartReservedShrinkSize + sourcePartition.OffsetDiff) : startLength + sourcePartition.NoStartReservedShrinkSize + sourcePartition.OffsetDiff;
                        // On GPT, NOERR here depends on NativeSystemHelper.VernierDictionary[2]
                        // being 1 rather than on whether Source is empty.
                        var secondCommand = $"SELECT DISK {sourceDisk.Index}{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}FORMAT FS=FAT32 QUICK LABEL=\"{task.LabelName}\" OVERRIDE NO_WARNING {(sourceDisk.PartitionType == PartitionType.MBR ? "" : NativeSystemHelper.VernierDictionary[2] == 1 ? "NOERR" : "")}";

                        // Below 1038336 bytes, only the partition with Index 0 gets a RESIZE line
                        // after the format. Others get none.
                        if (offset < 1038336)
                        {
                            if (sourcePartition.Index == 0)
                            {
                                // step is the start in whole KiB, and smallReleaseStep is its
                                // distance to 1024 KiB. For example, 1016320 bytes gives step 992
                                // and smallReleaseStep 32.
                                var step = offset / 1024;
                                var smallReleaseStep = 1048576 / 1024 - step;
                                var bigReleaseStep = (65536 + 1048576 + 16777216) / 1024 - step;

                                var sourceSmallReleaseStep = 1048576 / 1024;
                                var sourcebigReleaseStep = (65536 + 1048576 + 16777216) / 1024;
                                // sourceStep and sourceInt are both the floor of DataOffset in
                                // KiB, so within int range they are equal and the RESIZE amount is
                                // that floor. For example, DataOffset 1048576 gives RESIZE 1024.
                                var sourceStep = (int)Math.Floor(sourcePartition.DataOffset / 1024d);
                                var sourceInt = Math.Floor(sourcePartition.DataOffset / 1024d);

                                // GPT disks on a UEFI machine also get NOERR on the format line.
                                // The RESIZE line is the same in both branches.
                                if (sourceDisk.PartitionType == PartitionType.GPT && Miscellaneous.IsRunOnUEFI)
                                {
                                    secondCommand += $" NOERR{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE{(sourceDisk.PartitionType == PartitionType.MBR ? "" : $" NOERR")} {(sourceStep == sourceInt ? sourceStep : sourceStep + 1 < sourcebigReleaseStep / 1024 ? sourceStep - smallReleaseStep : sourceSmallReleaseStep / 1024 - smallReleaseStep)}{Environment.NewLine}";
                                    secondCommand += $"{(sourceStep == sourceInt ? "" : $"{Environment.NewLine} ")} ";
                                }
                                else
                                {
                                    secondCommand += $"{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE{(sourceDisk.PartitionType == PartitionType.MBR ? "" : $" NOERR")} {(sourceStep == sourceInt ? sourceStep : sourceStep + 1 < sourcebigReleaseStep / 1024 ? sourceStep - smallReleaseStep : sourceSmallReleaseStep / 1024 - smallReleaseStep)}{Environment.NewLine}";
                                }
                            }
                            else
                            {
                                if (offset < 1024000)
                                {
                                    offset = (long)startLength;
                                }
                            }
                        }

                        task.Source.Add($"{secondCommand}");
                        break;
                    }
                case FileSystemType.FAT16:
                    {
                        // Same start calculation as the FAT32 case.
                        var offset = task.Source.Count == 0 ? (sourcePartition.Index == 0 ? startLength + sourcePartition.NoStartReservedShrinkSize : startLength + sourcePartition.NoStartReservedShrinkSize + sourcePartition.OffsetDiff) : startLength + sourcePartition.NoStartReservedShrinkSize + sourcePartition.OffsetDiff;

                        // FAT16 and FAT12 are both written as FS=FAT. Here QUICK is left off when
                        // VernierDictionary[1] is 1; FAT12 uses entry 0 for the same choice.
                        var secondCommand = $"SELECT DISK {sourceDisk.Index}{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}FORMAT FS=FAT LABEL=\"{task.LabelName}\" OVERRIDE NO_WARNING {(sourceDisk.PartitionType == PartitionType.MBR ? "" : $"{(task.Source.Count == 0 ? "NOERR" : "")}")} " + (NativeSystemHelper.VernierDictionary[1] == 1 ? "" : "QUICK");
                        if (offset < 1038336)
                        {
                            if (sourcePartition.Index == 0)
                            {
                                var step = offset / 1024;
                                var smallReleaseStep = 1048576 / 1024 - step;
                                var bigReleaseStep = (65536 + 1048576 + 16777216) / 1024 - step;

                                if (sourceDisk.PartitionType == PartitionType.GPT && Miscellaneous.IsRunOnUEFI)
                                {
                                    // The RESIZE amount is DataOffset in KiB minus
                                    // smallReleaseStep while DataOffset is under 17472 KiB, that
                                    // is (65536 + 1048576 + 16777216) / 1024. Otherwise it is 1024
                                    // minus smallReleaseStep. Offset 1016320 with DataOffset
                                    // 1048576 gives 1024 - 32 = 992.
                                    secondCommand += $" NOERR{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE{(sourceDisk.PartitionType == PartitionType.MBR ? "" : $" NOERR")} {((int)(sourcePartition.DataOffset / 1024) < ((65536 + 1048576 + 16777216) / 1024) ? (int)(sourcePartition.DataOffset / 1024) - smallReleaseStep : 1048576 / 1024 - smallReleaseStep)}{Environment.NewLine}";
                                    secondCommand += $"{(((int)sourcePartition.DataOffset / 1024) < ((65536 + 1048576 + 16777216) / 1024) && offset < 1038336 ? "" : $"{Environment.NewLine} ")} ";
                                }
                                else
                                {
                                    secondCommand += $"{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE{(sourceDisk.PartitionType == PartitionType.MBR ? "" : $" NOERR")} {((int)(sourcePartition.DataOffset / 1024) < ((65536 + 1048576 + 16777216) / 1024) ? (int)(sourcePartition.DataOffset / 1024) - smallReleaseStep : 1048576 / 1024 - smallReleaseStep)}{Environment.NewLine}";
                                }
                            }
                            else
                            {
                                if (offset < 1024000)
                                {
                                    offset = (long)startLength;
                                }
                            }
                        }

                        task.Source.Add($"{secondCommand}");
                        break;
                    }
                case FileSystemType.FAT12:
                    {
                        var offset = task.Source.Count == 0 ? (sourcePartition.Index == 0 ? startLength + sourcePartition.NoStartReservedShrinkSize : startLength + sourcePartition.NoStartReservedShrinkSize + sourcePartition.OffsetDiff) : startLength + sourcePartition.NoStartReservedShrinkSize + sourcePartition.OffsetDiff;

                        var secondCommand = $"SELECT DISK {sourceDisk.Index}{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}FORMAT FS=FAT LABEL=\"{task.LabelName}\" OVERRIDE NO_WARNING {(sourceDisk.PartitionType == PartitionType.MBR ? "" : $"{(task.Source.Count == 0 ? "NOERR" : "")}")} " + (NativeSystemHelper.VernierDictionary[0] == 1 ? "" : "QUICK");
                        if (offset < 1038336)
                        {
                            if (sourcePartition.Index == 0)
                            {
                                var step = offset / 1024;
                                var smallReleaseStep = 1048576 / 1024 - step;
                                var bigReleaseStep = (65536 + 1048576 + 16777216) / 1024 - step;

                                if (sourceDisk.PartitionType == PartitionType.GPT && Miscellaneous.IsRunOnUEFI)
                                {
                                    // FAT12 subtracts a fixed 128 KiB (131072 / 1024) while
                                    // DataOffset is under 1024 KiB, e.g. 524288 bytes gives 512 -
                                    // 128 = 384. Otherwise the amount is 1024 minus
                                    // smallReleaseStep. Here the cast to int happens before the
                                    // division.
                                    secondCommand += $" NOERR{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE NOERR {((int)sourcePartition.DataOffset / 1024 < 1048576 / 1024 ? (int)sourcePartition.DataOffset / 1024 - 131072 / 1024 : 1048576 / 1024 - smallReleaseStep)}{Environment.NewLine}";
                                    secondCommand += $"{(((int)sourcePartition.DataOffset / 1024) < (128 + 1024 + 1024) && offset < 1038336 ? "" : $"{Environment.NewLine} ")} ";

                                }
                                else
                                {
                                    secondCommand += $"{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE{(sourceDisk.PartitionType == PartitionType.MBR ? "" : $" NOERR")} {(((int)sourcePartition.DataOffset / 1024) < 1048576 / 1024 ? (int)sourcePartition.DataOffset / 1024 - 131072 / 1024 : 1048576 / 1024 - smallReleaseStep)}{Environment.NewLine}";
                                }
                            }
                            else
                            {
                                if (offset < 1024000)
                                {
                                    offset = (long)startLength;
                                }
                            }
                        }


                        task.Source.Add($"{secondCommand}");

                        break;
                    }
                case FileSystemType.exFAT:
                    {
                        // exFAT gets a full format line without QUICK or NO_WARNING, and no offset
                        // handling.
                        task.Source.Add($"SELECT DISK {sourceDisk.Index}{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}FORMAT FS=exFAT LABEL=\"{task.LabelName}\" OVERRIDE {(sourceDisk.PartitionType == PartitionType.MBR ? "" : $"{(task.Source.Count == 0 ? "NOERR" : "")}")}");
                        break;
                    }
                case FileSystemType.UDF:
                    {
                        var offset = task.Source.Count == 0 ? (sourcePartition.Index == 0 ? startLength + sourcePartition.NoStartReservedShrinkSize : startLength + sourcePartition.NoStartReservedShrinkSize + sourcePartition.OffsetDiff) : startLength + sourcePartition.NoStartReservedShrinkSize + sourcePartition.OffsetDiff;
                        // A UDF request is formatted as NTFS with QUICK.
                        var secondCommand = $"SELECT DISK {sourceDisk.Index}{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}FORMAT FS=NTFS LABEL=\"{task.LabelName}\" QUICK OVERRIDE {(sourceDisk.PartitionType == PartitionType.MBR ? "" : $"{(task.Source.Count == 0 ? "NOERR" : "")}")}";

                        if (offset < 1038336)
                        {
                            if (sourcePartition.Index == 0)
                            {
                                // releaseStep is DriverHelper.DefaultReleaseLength plus the sum of
                                // DriverHelper.AlignmentList, in KiB. A start below it adds one
                                // RESIZE of DataOffset KiB minus releaseStep after the format.
                                var releaseStep = (DriverHelper.DefaultReleaseLength + (ulong)DriverHelper.AlignmentList.Sum()) / 1024;
                                var step = offset / 1024;
                                if (step < releaseStep)
                                {
                                    secondCommand += $"{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE{(sourceDisk.PartitionType == PartitionType.MBR ? "" : $" NOERR")} {(int)(sourcePartition.DataOffset / 1024) - (int)releaseStep}{Environment.NewLine}";
                                }
                                else
                                {
                                    // With a start shrink but no reserved total, the whole command
                                    // is rebuilt so that one RESIZE runs before the format and
                                    // another after it. Otherwise only the format line built above
                                    // is kept.
                                    if (sourcePartition.NoStartReservedShrinkSize > 0 && sourcePartition.TotalReservedSize == 0)
                                    {
                                        var sourceReleaseStep = (DriverHelper.DefaultReleaseLength + (ulong)DriverHelper.AlignmentList.Sum()) / 1024;
                                        var sourceStep = ((int)(sourcePartition.DataOffset / 1024) - (int)sourceReleaseStep) + 1024;
                                        var sourceInt = Math.Floor((sourcePartition.DataOffset / 1024d) - sourceReleaseStep);
                                        var upper = (int)Math.Ceiling((sourcePartition.DataOffset / 1024d) - sourceReleaseStep);

                                        secondCommand = $"SELECT DISK {sourceDisk.Index}{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE NOERR {(sourceStep == sourceInt ? sourceStep : sourceStep + 1 < 1048576 / 1024 ? sourceStep - upper : 1048576 / 1024 - upper)}{Environment.NewLine}FORMAT FS=NTFS LABEL=\"{task.LabelName}\" QUICK OVERRIDE {(sourceDisk.PartitionType == PartitionType.MBR ? "" : $"{(task.Source.Count == 0 ? "NOERR" : "")}")}{Environment.NewLine}SELECT PARTITION {sourceDisk.Partitions.IndexOf(sourcePartition) + 1}{Environment.NewLine}RESIZE NOERR {(sourceStep == sourceInt ? sourceStep : sourceStep + 1 < 1048576 / 1024 ? upper - (1024 + 32) : 1048576 / 1024 - upper)}{Environment.NewLine}";

                                        offset = (long)startLength;
                                    }
                                    else
                                    {
                                        offset = (long)(DriverHelper.DefaultReleaseLength < startLength ? releaseStep * 1024 : startLength);
                                    }
                                }

                            }
                            else
                            {
                                if (offset < 1024000)
                                {
                                    offset = (long)startLength;
                                }
                            }
                        }

                        task.Source.Add($"{secondCommand}");
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Records a resize or move against the task's backup rows and a saved disk layout. When
        /// file2 has no Reads, the row at PartitionIndexes[1] trades places with the row before it
        /// and diskInfo is written as JSON to task.ExtensionTarget. It then adds REFRESH /ALLUPDATE
        /// to Target, marks that row deleted and completed, and snapshots Source and Target into
        /// the redo lists, and into the undo lists too unless the action is ReDo.
        /// PartitionIndexes[1] must be at least 1 and within RowDataBackUpFile.
        /// </summary>
        public static void BuildResizeMoveCommand(TaskInfo task, DiskInfo diskInfo, PartitionInfo partition)
        {
            // file1 and file2 carry the task's settings with new, empty Target and Source lists.
            // Each sets Lock to false through its SourceDisk.
            TaskInfo file1 = new TaskInfo()
            {
                Operation = task.Operation,
                FileSystem = task.FileSystem,
                Target = new List<string>(),
                Source = new List<string>(),
                ExtensionTarget = task.ExtensionTarget,
                Extension = task.Extension,
                SourceDisk = task.SourceDisk,
                SourcePartition = task.SourcePartition,
                ExcuteAction = task.ExcuteAction,
                CreatePartitionModel = task.CreatePartitionModel,
                PartitionIndexes = task.PartitionIndexes,
                RowDataBackUpFile = task.RowDataBackUpFile,
                IsUpdateFile = task.IsUpdateFile,
            };
            file1.SourceDisk.Lock = false;
            TaskInfo file2 = new TaskInfo()
            {
                Operation = task.Operation,
                FileSystem = task.FileSystem,
                Target = new List<string>(),
                Source = new List<string>(),
                ExtensionTarget = task.ExtensionTarget,
                Extension = task.Extension,
                SourceDisk = task.SourceDisk,
                SourcePartition = task.SourcePartition,
                ExcuteAction = task.ExcuteAction,
                CreatePartitionModel = task.CreatePartitionModel,
                PartitionIndexes = task.PartitionIndexes,
                RowDataBackUpFile = task.RowDataBackUpFile,
                IsUpdateFile = task.IsUpdateFile,
            };

            file2.SourceDisk.Lock = false;

            // Reads is not set in file2's initializer, so the branch taken follows TaskInfo's
            // default for it.
            if (file2.Reads == null)
            {
                // The swap itself: with PartitionIndexes[1] = 3, the rows at 3 and 2 trade places.
                var tempValue = task.RowDataBackUpFile[task.PartitionIndexes[1]];

                task.RowDataBackUpFile[task.PartitionIndexes[1]] = task.RowDataBackUpFile[task.PartitionIndexes[1] - 1];

                task.RowDataBackUpFile[task.PartitionIndexes[1] - 1] = tempValue;

                // A StreamWriter opened on a path replaces any existing file. The disk passed in
                // is serialized, not task.SourceDisk.
                using (StreamWriter write = new StreamWriter(task.ExtensionTarget))
                {
                    write.Write(JsonConvert.SerializeObject(diskInfo));

                    write.Close();

                }

            }
            else
            {
                task.SourceDisk.Lock = false;
            }

            // This line is added on every call, whichever branch ran above.
            task.Target.Add($"REFRESH /ALLUPDATE");

            // After a swap, this marks the row that came from the position before.
            task.RowDataBackUpFile.ElementAt(task.PartitionIndexes[1]).IsDeleted = true;
            task.RowDataBackUpFile.ElementAt(task.PartitionIndexes[1]).IsCompeleted = true;

            task.TaskStatus = TaskStatus.Waitting;
            // new List copies make snapshots, so later additions to Source or Target do not reach
            // the redo or undo lists.
            if (task.ExcuteAction == TaskExcuteAction.ReDo)
            {
                task.RedoSource = new List<string>(task.Source);
                task.RedoTarget = new List<string>(task.Target);
            }
            else
            {
                task.UndoSource = new List<string>(task.Source);
                task.UndoTarget = new List<string>(task.Target);
                task.RedoSource = new List<string>(task.Source);
                task.RedoTarget = new List<string>(task.Target);
            }
            // Order moves on by 2 in both XOrder and the text OrderInfo. OrderInfo "5" becomes
            // "7", and text that does not parse counts as 0 and becomes "2". An empty string is
            // left unchanged.
            task.RowDataBackUpFile[task.PartitionIndexes[1]].XOrder += 2;

            var tempText = task.RowDataBackUpFile[task.PartitionIndexes[1]].OrderInfo;
            if (tempText.Length > 0)
            {
                int error;
                int.TryParse(tempText, out error);
                task.RowDataBackUpFile[task.PartitionIndexes[1]].OrderInfo = (error + 2).ToString();
            }
        }

        public static void BuildConvertCommand(TaskInfo task, PartitionInfo partition)
        {
        }
        public static bool ExcuteCommand(List<DiskInfo> diskInfoCollection, bool isConvertDpt)
        {

            return true;
        }

        /// <summary>
        /// Files a NativeInfo entry for the task under task.TaskIndex in DicNativeCommands. It
        /// creates the list on first use and skips an entry that List.Contains already finds. Most
        /// filing cases set only Operation and ExcuteType; Convert also sets Params and a Tag.
        /// SplitUndo and ResizeUndo file nothing and instead read the partition's type from WMI
        /// into partition.NumericId. Cases that only break, and unknown types, do nothing.
        /// </summary>
        public static void BuildNativeInfo(TaskInfo task, NativeExcuteType type, PartitionInfo partition)
        {
            switch (type)
            {
                case NativeExcuteType.Custom:
                    break;
                case NativeExcuteType.Convert:
                    {
                        // The Tag is a quoted, comma-separated string: disk index, partition
                        // offset, the opposite table type, 1 or 0 for boot, then NumericId. For
                        // example, a non-boot MBR partition on disk 1 at offset 1048576 with id 7
                        // gives "1,1048576,GPT,0,7". The boot flag comes from
                        // task.SourcePartition, not from partition. Params hold three fixed
                        // strings.
                        NativeInfo nativeInfo = new NativeInfo()
                        {
                            Operation = task.Operation,
                            ExcuteType = type,
                            Params = new List<string> { "FH", "S", "" },
                            Tag = $"\"{task.SourceDisk.Index},{partition.Offset},{(partition.IsMbr ? PartitionType.GPT : PartitionType.MBR)},{(task.SourcePartition.IsBoot ? 1 : 0)},{partition.NumericId}\""
                        };
                        if (DicNativeCommands.ContainsKey(task.TaskIndex))
                        {
                            if (!DicNativeCommands[task.TaskIndex].Contains(nativeInfo))
                            {
                                DicNativeCommands[task.TaskIndex].Add(nativeInfo);
                            }

                        }
                        else
                        {
                            DicNativeCommands.Add(task.TaskIndex, new List<NativeInfo> { nativeInfo });
                        }
                        break;
                    }
                case NativeExcuteType.ChangeTypeId:
                case NativeExcuteType.CreateNtfs:
                case NativeExcuteType.Check:
                case NativeExcuteType.CreateFat32:
                case NativeExcuteType.Wipe:
                case NativeExcuteType.MarkActive:
                case NativeExcuteType.Format:
                case NativeExcuteType.Extend:
                case NativeExcuteType.Resize:
                    {

                        NativeInfo nativeInfo = new NativeInfo()
                        {
                            Operation = task.Operation,
                            ExcuteType = type
                        };
                        if (DicNativeCommands.ContainsKey(task.TaskIndex))
                        {
                            if (!DicNativeCommands[task.TaskIndex].Contains(nativeInfo))
                            {
                                DicNativeCommands[task.TaskIndex].Add(nativeInfo);
                            }

                        }
                        else
                        {
                            DicNativeCommands.Add(task.TaskIndex, new List<NativeInfo> { nativeInfo });
                        }
                        break;
                    }
                case NativeExcuteType.CreateFat:
                    {

                        NativeInfo nativeInfo = new NativeInfo()
                        {
                            Operation = task.Operation,
                            ExcuteType = type
                        };
                        if (DicNativeCommands.ContainsKey(task.TaskIndex))
                        {
                            if (!DicNativeCommands[task.TaskIndex].Contains(nativeInfo))
                            {
                                DicNativeCommands[task.TaskIndex].Add(nativeInfo);
                            }

                        }
                        else
                        {
                            DicNativeCommands.Add(task.TaskIndex, new List<NativeInfo> { nativeInfo });
                        }
                        break;
                    }
                case NativeExcuteType.Move:
                case NativeExcuteType.Split:
                case NativeExcuteType.JustWrite:
                    {
                        // Move, Split and JustWrite entries set only Operation, so their
                        // ExcuteType is whatever NativeInfo starts with. BuildNativeCommand treats
                        // an entry as JustWrite only by its ExcuteType.
                        NativeInfo nativeInfo = new NativeInfo()
                        {
                            Operation = task.Operation,
                        };
                        if (DicNativeCommands.ContainsKey(task.TaskIndex))
                        {
                            if (!DicNativeCommands[task.TaskIndex].Contains(nativeInfo))
                            {
                                DicNativeCommands[task.TaskIndex].Add(nativeInfo);
                            }

                        }
                        else
                        {
                            DicNativeCommands.Add(task.TaskIndex, new List<NativeInfo> { nativeInfo });
                        }
                        break;
                    }
                case NativeExcuteType.Undo:
                case NativeExcuteType.Import:
                case NativeExcuteType.IOT:
                    break;
                case NativeExcuteType.BackupOrRestore:
                    break;
                case NativeExcuteType.Hidden:
                    break;
                case NativeExcuteType.ChangeSerialNumber:
                    {
                        NativeInfo nativeInfo = new NativeInfo()
                        {
                            Operation = task.Operation,
                            ExcuteType = type
                        };
                        if (DicNativeCommands.ContainsKey(task.TaskIndex))
                        {
                            if (!DicNativeCommands[task.TaskIndex].Contains(nativeInfo))
                            {
                                DicNativeCommands[task.TaskIndex].Add(nativeInfo);
                            }

                        }
                        else
                        {
                            DicNativeCommands.Add(task.TaskIndex, new List<NativeInfo> { nativeInfo });
                        }
                        break;
                    }

                case NativeExcuteType.DeletePartition:
                    {
                        NativeInfo nativeInfo = new NativeInfo()
                        {
                            Operation = task.Operation,
                            ExcuteType = type
                        };
                        if (DicNativeCommands.ContainsKey(task.TaskIndex))
                        {
                            if (!DicNativeCommands[task.TaskIndex].Contains(nativeInfo))
                            {
                                DicNativeCommands[task.TaskIndex].Add(nativeInfo);
                            }

                        }
                        else
                        {
                            DicNativeCommands.Add(task.TaskIndex, new List<NativeInfo> { nativeInfo });
                        }
                        break;
                    }
                case NativeExcuteType.ChangeId:
                    break;
                case NativeExcuteType.CheckPartition:
                    break;
                case NativeExcuteType.CreatePartition:
                    {
                        NativeInfo nativeInfo = new NativeInfo()
                        {
                            Operation = task.Operation,
                            ExcuteType = type
                        };
                        if (DicNativeCommands.ContainsKey(task.TaskIndex))
                        {
                            if (!DicNativeCommands[task.TaskIndex].Contains(nativeInfo))
                            {
                                DicNativeCommands[task.TaskIndex].Add(nativeInfo);
                            }

                        }
                        else
                        {
                            DicNativeCommands.Add(task.TaskIndex, new List<NativeInfo> { nativeInfo });
                        }
                        break;
                    }
                case NativeExcuteType.FormatDisk:
                    break;
                case NativeExcuteType.SplitUndo:
                case NativeExcuteType.ResizeUndo:
                    {
                        // The WQL text comes from Resources.GetPartitionInfo, filled with the
                        // table type, an empty second argument, the disk index and the partition
                        // index.
                        StringBuilder str = new StringBuilder(string.Format(Resources.GetPartitionInfo, partition.IsMbr ? "MBR" : "GPT", "", task.SourceDisk.Index, partition.Index));
                        ManagementObjectSearcher varQueryTable = new ManagementObjectSearcher(str.ToString());
                        // Takes the Type value of the first result that yields one. If reading it
                        // throws, the error is logged and the next result is tried. With no
                        // results, NumericId is left as it was.
                        foreach (ManagementObject moDisk in varQueryTable.Get())
                        {
                            try
                            {
                                partition.NumericId = moDisk["Type"].ToString();
                                break;
                            }
                            catch
                            {
                                Common.LogManager.CommonLogger.Error("NativeHelper.BuildNativeInfo:获取类型Id错误");

                            }
                        }
                        break;
                    }
                case NativeExcuteType.ResizeEx:
                    {

                        NativeInfo nativeInfo = new NativeInfo()
                        {
                            Operation = task.Operation,
                            ExcuteType = type
                        };
                        if (DicNativeCommands.ContainsKey(task.TaskIndex))
                        {
                            if (!DicNativeCommands[task.TaskIndex].Contains(nativeInfo))
                            {
                                DicNativeCommands[task.TaskIndex].Add(nativeInfo);
                            }

                        }
                        else
                        {
                            DicNativeCommands.Add(task.TaskIndex, new List<NativeInfo> { nativeInfo });
                        }
                        break;
                    }
                case NativeExcuteType.AligenPartition:
                    break;
                case NativeExcuteType.ConvertMbr2Gpt:
                    break;
                case NativeExcuteType.ConvertGpt2Mbr:
                    break;
                default:
                    break;
            }
        }

        public static void BuildNativeInfo(DiskInfo sourceDisk, NativeExcuteType type, PartitionInfo partition)
        {

        }

        /// <summary>
        /// Runs every filed entry in order and returns the type name of the last entry that is not
        /// a CheckPartition one, whatever the outcome. For each entry it runs the setup commands,
        /// then the main command, stores the outcome in Result, pauses 150 ms and runs the
        /// follow-up commands. A failed main step ends the whole run, so later entries are not run.
        /// </summary>
        public static string BuildNativeCommand()
        {
            var result = false;
            foreach (var command in DicNativeCommands.SelectMany(d => d.Value))
            {
                var beforeResult = true;
                // Each command starts as failed, so one that does not run is not taken as done.
                result = false;
                if (command.BeforeCommands.IsNotNullOrAny())
                {
                    for (var i = 0; i < command.BeforeCommands.Count; i++)
                    {
                        // BeforeNoCheckResultCommands is read at the same index, so it must be at
                        // least as long as BeforeCommands.
                        beforeResult = NativeMethods.RunNative(command.BeforeCommands[i], command.BeforeNoCheckResultCommands[i]);
                        // Stop at the first setup command that fails. When that happens the main
                        // command is not run, and it counts as failed.
                        if (!beforeResult)
                        {
                            break;
                        }
                    }
                }
                if (beforeResult)
                {
                    if (command.ExcuteType == NativeExcuteType.JustWrite)
                    {
                        // A JustWrite entry counts as done only when its file exists. Otherwise
                        // it counts as failed.
                        if (File.Exists(command.Command))
                        {
                            ConvertInMemory.WriteInMemory("", command.Command, null);
                            result = true;
                        }
                    }
                    else
                    {
                        // An empty Params list is passed as null.
                        result = NativeMethods.RunNative(command.Command, command.Params.Count > 0 ? command.Params : null);
                    }
                }

                command.Result = result;

                // Entries after a failed one are not reached and keep whatever Result they held.
                if (!result)
                {
                    Common.LogManager.CommonLogger.Error($"BuildNativeCommand：{command.Command}////{command.Result}");
                    break;
                }

                System.Threading.Thread.Sleep(150);

                if (command.AfterCommands.IsNotNullOrAny())
                {
                    for (var i = 0; i < command.AfterCommands.Count; i++)
                    {
                        // A failed follow-up stops only the remaining follow-ups of this entry.
                        // result is set to false again at the next entry, so the run goes on.
                        result = NativeMethods.RunNative(command.AfterCommands[i], command.AfterNoCheckResultCommands[i]);
                        if (!result)
                        {
                            break;
                        }
                    }
                }
            }

            // With no entries, or only CheckPartition ones, the name returned is CheckPartition.
            return DicNativeCommands.SelectMany(d => d.Value).LastOrDefault(c => c.ExcuteType != NativeExcuteType.CheckPartition)?.ExcuteType.ToString() ?? NativeExcuteType.CheckPartition.ToString();
        }

        public static void RefreshNativeInfo(List<DiskInfo> diskInfos)
        {
            return;
        }
        public static List<string> GetCheckPartitionIds(List<DiskInfo> diskInfos)
        {
            // Lists, as text, the partitions from all disks whose AlignmentSize is below 1. One at
            // offset 32256 gives Index, Length and 1, e.g. "0,524288000,1". Any other gives Index
            // followed by 0,0, e.g. "2,0,0".
            var result = diskInfos.SelectMany(d => d.Partitions).Where(p => p.AlignmentSize < 1).Select(p => p.Offset == 32256 ? $"{p.Index},{p.Length},1" : $"{p.Index},0,0").ToList();
            return result;
        }

        public static bool CheckIsNativeTask(PartitionOperation operation, PartitionInfo partitionInfo)
        {
            return true;
        }
        public static bool InstallDrive()
        {
            return true;
        }
        /// <summary>
        /// Maps Environment.OSVersion.VersionString by substring, testing "10.", "8.", "6.1.",
        /// "6.0." and "5.1." in that order. The first match wins, and no match gives WindowsX86.
        /// </summary>
        public static WindowsPartitionManager.Models.WindowsVersionType GetSystemVersion()
        {
            WindowsPartitionManager.Models.WindowsVersionType result = WindowsPartitionManager.Models.WindowsVersionType.WindowsX86;
            var ver = Environment.OSVersion.VersionString;
            if (ver.Contains("10."))
            {
                result = WindowsPartitionManager.Models.WindowsVersionType.Windows10;
            }
            else if (ver.Contains("8."))
            {
                result = WindowsPartitionManager.Models.WindowsVersionType.Windows8;
            }
            else if (ver.Contains("6.1."))
            {
                result = WindowsPartitionManager.Models.WindowsVersionType.Windows7;
            }
            else if (ver.Contains("6.0."))
            {
                result = WindowsPartitionManager.Models.WindowsVersionType.WindowsVista;
            }
            else if (ver.Contains("5.1."))
            {
                result = WindowsPartitionManager.Models.WindowsVersionType.WindowsXP;
            }
            else
            {
                result = WindowsPartitionManager.Models.WindowsVersionType.WindowsX86;
            }
            return result;
        }

        /// <summary>
        /// An empty or null text from ValueToString falls back to the Windows10 text.
        /// </summary>
        public static string GetSystemVersionStr()
        {
            var result = GetSystemVersion().ValueToString();
            result = string.IsNullOrEmpty(result) ? WindowsPartitionManager.Models.WindowsVersionType.Windows10.ValueToString() : result;

            return result;
        }


    }

}
