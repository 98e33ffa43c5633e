using System;
using System.Collections.Generic;
using System.IO;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using Xunit;
using static WindowsPartitionManager.Helper.NativeHelper;

namespace Tests.Helper
{
    /// <summary>
    /// The partition-table rules of the native tasks: the diskpart script of a table conversion, the
    /// legacy-aligned partitions to check, and the queue of native commands.
    /// </summary>
    public class NativeHelperTests
    {
        private static NativeHelper.PartitionInfo Part(int index, ulong offset, FileSystemType fileSystem, string letter, string label)
        {
            return new NativeHelper.PartitionInfo
            {
                Index = index,
                PartitionOffset = offset,
                PartitionSize = 10UL * 1024 * 1024 * 1024,
                DeviceType = DriveType.Fixed,
                FileSystem = fileSystem,
                NumericId = "Installable File System",
                NtfsPartionName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()),
                _driveLetter = letter,
                _label = label
            };
        }

        [Fact]
        public void ConvertingTheTableCleansTheDiskAndRecreatesEachPartition()
        {
            var disk = new NativeHelper.DiskInfo { Index = 2, PartitionType = PartitionType.MBR };
            disk.Partitions.Add(new NativeHelper.PartitionInfo { Index = 0, IsSystemReserved = true });
            disk.Partitions.Add(Part(1, 1048576, FileSystemType.NTFS, "D", "Data"));
            disk.Partitions.Add(Part(2, 11812208640, FileSystemType.ReFS, null, "Archive"));

            ConvertDiskInfo(new List<NativeHelper.DiskInfo> { disk });

            string[] lines = ConvertDptBuilder.ToString().Split(Environment.NewLine);
            Assert.Equal(new[] { "SELECT DISK 2", "CLEAN", "CONVERT MBR" }, lines[..3]);
            // Every partition but the reserved one is deleted, by its 1-based place in the list.
            Assert.Equal(new[] { "SELECT PARTITION 2", "DELETE PARTITION OVERRIDE", "SELECT PARTITION 3", "DELETE PARTITION OVERRIDE" }, lines[3..7]);
            // Recreated from the last to the first; a file system diskpart cannot make becomes NTFS,
            // a partition without a letter gets the next free one (*).
            Assert.Contains("CREATE PARTITION PRIMARY OFFSET=11812208640", lines);
            Assert.Contains("ASSIGN LETTER=*", lines);
            Assert.Contains("FORMAT FS=NTFS LABEL=\"Archive\" QUICK", lines);
            Assert.Contains("CREATE PARTITION PRIMARY OFFSET=1048576", lines);
            Assert.Contains("ASSIGN LETTER=D", lines);
            Assert.Contains("SET ID=07", lines);
            Assert.Equal("FORMAT FS=NTFS LABEL=\"Data\" QUICK", lines[^2]);
            Assert.True(Array.IndexOf(lines, "FORMAT FS=NTFS LABEL=\"Archive\" QUICK") < Array.IndexOf(lines, "ASSIGN LETTER=D"));
        }

        /// <summary>
        /// Each recreated partition is selected by its 1-based place in the list; the first one, a
        /// FAT32 partition on a 1 MiB boundary, moves to 1 MiB.
        /// </summary>
        [Fact]
        public void EachRecreatedPartitionIsSelectedByItsPlace()
        {
            var disk = new NativeHelper.DiskInfo { Index = 3, PartitionType = PartitionType.MBR };
            disk.Partitions.Add(Part(1, 2097152, FileSystemType.FAT32, "G", "Boot"));
            disk.Partitions.Add(Part(2, 11812208640, FileSystemType.NTFS, "H", "Data"));

            ConvertDiskInfo(new List<NativeHelper.DiskInfo> { disk });

            string[] lines = ConvertDptBuilder.ToString().Split(Environment.NewLine);
            Assert.Equal("SELECT PARTITION 2", lines[Array.IndexOf(lines, "CREATE PARTITION PRIMARY OFFSET=11812208640") - 1]);
            Assert.Equal("SELECT PARTITION 1", lines[Array.IndexOf(lines, "CREATE PARTITION PRIMARY OFFSET=1048576") - 1]);
        }

        [Fact]
        public void OnGptTheCreateLinesGoOnPastErrors()
        {
            var disk = new NativeHelper.DiskInfo { Index = 0, PartitionType = PartitionType.GPT };
            disk.Partitions.Add(Part(1, 16777216, FileSystemType.NTFS, "E", "Gpt"));

            ConvertDiskInfo(new List<NativeHelper.DiskInfo> { disk });

            string[] lines = ConvertDptBuilder.ToString().Split(Environment.NewLine);
            Assert.Equal("CONVERT GPT", lines[2]);
            Assert.Contains("CREATE PARTITION PRIMARY NOERR OFFSET=16777216", lines);
            Assert.Contains("FORMAT FS=NTFS LABEL=\"Gpt\" QUICK NOERR", lines);
        }

        /// <summary>
        /// A FAT partition is recreated as FAT12, FAT16 or FAT32 by its size in MiB; MBR allows
        /// FAT12 below 512 MiB, GPT does not.
        /// </summary>
        [Theory]
        [InlineData(PartitionType.MBR, 256UL, "FAT12")]
        [InlineData(PartitionType.GPT, 256UL, "FAT16")]
        [InlineData(PartitionType.MBR, 768UL, "FAT16")]
        [InlineData(PartitionType.MBR, 2048UL, "FAT32")]
        public void AFatPartitionGetsTheFatOfItsSize(PartitionType table, ulong mib, string fileSystem)
        {
            var disk = new NativeHelper.DiskInfo { Index = 1, PartitionType = table };
            NativeHelper.PartitionInfo partition = Part(1, 1048576, FileSystemType.FAT, "F", "Usb");
            partition.PartitionSize = mib * 1024 * 1024;
            disk.Partitions.Add(partition);

            ConvertDiskInfo(new List<NativeHelper.DiskInfo> { disk });

            Assert.Contains($"FORMAT FS={fileSystem} LABEL=\"Usb\" QUICK", ConvertDptBuilder.ToString());
        }

        /// <summary>
        /// A FAT partition that becomes FAT12 or FAT16 is created again before it is formatted.
        /// </summary>
        [Theory]
        [InlineData(256UL, "FAT12")]
        [InlineData(768UL, "FAT16")]
        public void ASmallFatPartitionIsCreatedBeforeItsFormat(ulong mib, string fileSystem)
        {
            var disk = new NativeHelper.DiskInfo { Index = 1, PartitionType = PartitionType.MBR };
            NativeHelper.PartitionInfo partition = Part(1, 1048576, FileSystemType.FAT, "F", "Usb");
            partition.PartitionSize = mib * 1024 * 1024;
            disk.Partitions.Add(partition);

            ConvertDiskInfo(new List<NativeHelper.DiskInfo> { disk });

            string[] lines = ConvertDptBuilder.ToString().Split(Environment.NewLine);
            Assert.Contains("CREATE PARTITION PRIMARY OFFSET=1048576", lines);
            int create = Array.IndexOf(lines, "CREATE PARTITION PRIMARY OFFSET=1048576");
            Assert.Equal("SELECT PARTITION 1", lines[create - 1]);
            Assert.True(create < Array.IndexOf(lines, $"FORMAT FS={fileSystem} LABEL=\"Usb\" QUICK"));
        }

        /// <summary>
        /// A partition's saved folders and files are copied back under their own names.
        /// </summary>
        [Fact]
        public void RestoredContentsKeepTheirNames()
        {
            var disk = new NativeHelper.DiskInfo { Index = 1, PartitionType = PartitionType.MBR };
            NativeHelper.PartitionInfo partition = Part(1, 1048576, FileSystemType.NTFS, "D", "Data");
            Directory.CreateDirectory(Path.Combine(partition.NtfsPartionName, "Docs"));
            File.WriteAllText(Path.Combine(partition.NtfsPartionName, "a.txt"), "a");
            disk.Partitions.Add(partition);
            try
            {
                ConvertDiskInfo(new List<NativeHelper.DiskInfo> { disk });
            }
            finally
            {
                Directory.Delete(partition.NtfsPartionName, true);
            }

            string script = ConvertDptBuilder.ToString();
            Assert.Contains("\"D:\\Docs\" /E", script);
            Assert.Contains("\"D:\\a.txt\"", script);
        }

        /// <summary>
        /// A partition with no alignment size is formatted without any pre-resize step.
        /// </summary>
        [Fact]
        public void APartitionWithoutAlignmentIsFormatted()
        {
            var disk = new NativeHelper.DiskInfo { Index = 1, PartitionType = PartitionType.MBR };
            disk.Partitions.Add(new NativeHelper.PartitionInfo { Index = 0, NoEndReservedShrinkSize = 4096 });
            disk.Partitions.Add(new NativeHelper.PartitionInfo { Index = 1 });
            var task = new NativeHelper.TaskInfo { FileSystem = FileSystemType.NTFS, LabelName = "Data", SourceDisk = disk, SourcePartition = disk.Partitions[0] };

            ConvertFormatTaskCommand(task);

            Assert.Equal("FORMAT FS=NTFS QUICK LABEL=\"Data\" OVERRIDE NO_WARNING ", task.Source[1]);
        }

        /// <summary>
        /// Unaligned partitions are checked; one at the old 63-sector start (32256 bytes) keeps its length.
        /// </summary>
        [Fact]
        public void UnalignedPartitionsAreListedForTheCheck()
        {
            var disk = new NativeHelper.DiskInfo();
            disk.Partitions.Add(new NativeHelper.PartitionInfo { Index = 0, Offset = 32256, Length = 104825856, AlignmentSize = 0 });
            disk.Partitions.Add(new NativeHelper.PartitionInfo { Index = 1, Offset = 104858112, Length = 4096, AlignmentSize = 0 });
            disk.Partitions.Add(new NativeHelper.PartitionInfo { Index = 2, Offset = 1048576, Length = 4096, AlignmentSize = 1048576 });

            Assert.Equal(new[] { "0,104825856,1", "1,0,0" }, GetCheckPartitionIds(new List<NativeHelper.DiskInfo> { disk }));
        }

        [Fact]
        public void AConversionIsQueuedOncePerTask()
        {
            Reset();
            var partition = new NativeHelper.PartitionInfo { Index = 1, Offset = 1048576, IsMbr = true, IsBoot = true, NumericId = "07" };
            var task = new NativeHelper.TaskInfo
            {
                TaskIndex = 4,
                Operation = NativeHelper.PartitionOperation.ConvertPartitionType,
                SourceDisk = new NativeHelper.DiskInfo { Index = 1 },
                SourcePartition = partition
            };

            BuildNativeInfo(task, NativeExcuteType.Convert, partition);
            BuildNativeInfo(task, NativeExcuteType.Convert, partition);

            NativeHelper.NativeInfo queued = Assert.Single(DicNativeCommands[4]);
            Assert.Equal("\"1,1048576,GPT,1,07\"", queued.Tag);
            Assert.Equal(new[] { "FH", "S", "" }, queued.Params);
        }

        /// <summary>
        /// A command whose setup fails is not run and counts as failed, even after an earlier
        /// command succeeded; the run stops there.
        /// </summary>
        [Fact]
        public void ACommandWhoseSetupFailsIsAFailure()
        {
            Reset();
            string file = Path.GetTempFileName();
            try
            {
                var written = new NativeHelper.NativeInfo { ExcuteType = NativeExcuteType.JustWrite, Command = file };
                var setUp = new NativeHelper.NativeInfo { ExcuteType = NativeExcuteType.Format, Command = "format", BeforeCommands = new List<string> { "lock" }, BeforeNoCheckResultCommands = new List<bool> { false } };
                var after = new NativeHelper.NativeInfo { ExcuteType = NativeExcuteType.JustWrite, Command = file, Tag = "after" };
                DicNativeCommands.Add(1, new List<NativeHelper.NativeInfo> { written, setUp, after });

                BuildNativeCommand();

                Assert.True(written.Result);
                Assert.False(setUp.Result);
                Assert.False(after.Result);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
