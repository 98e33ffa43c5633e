using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.DiskHelathTestModels
{
    /// <summary>
    /// Values 0 and 1 are explicit, so reordering members keeps their numbers.
    /// </summary>
    public enum DiskHealthTestProfileType
    {
        Stability = 0,      // 良性 profile
        Explosive = 1       // 暴力 profile
    }

    public enum DiskHealthTestStageStateType
    {
        NotStarted,  // 尚未开始
        Running,     // 正在运行
        Completed    // 已完成
    }

    /// <summary>
    /// Stage codes 0 to 3 are fixed, with the random stages before the sequential ones.
    /// </summary>
    public enum DiskHealthTestStageType
    {
        RandomRead = 0,      // 随机读取
        RandomWrite = 1,     // 随机写入
        SequentialRead = 2,  // 顺序读取
        SequentialWrite = 3,  // 顺序写入
        StartupTest,
        RandomPressureTest,
        ReadWriteTest,
        WriteTest,
        RetestAfterHardwareCoolingIdle,
        RandomReadWriteTest
    }

    /// <summary>
    /// Which report the data of a health-test reply holds (its data_type).
    /// </summary>
    public enum DiskHealthTestReplyType
    {
        Progress,
        StageCompleted,
        RunCompleted
    }



}
