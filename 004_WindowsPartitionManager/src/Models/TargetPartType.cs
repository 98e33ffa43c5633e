/*
 * Kinds of target partition: main, logical, basic data, EFI, MSR or WRE; None is 0.
 */
namespace WindowsPartitionManager.Models
{
    public enum TargetPartType
    {
        None,
        MainPart,       //主分区
        LogicalPart,     //逻辑分区
        BaseDataPart,    //基本数据分区
        EFI,
        MSR,
        WRE
    }
}
