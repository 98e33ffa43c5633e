/*
 * Views of the OEM repair flow; the first Chinese-named member is an alias of
 * RepairOemTargetSelect, value 0.
 */
namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    public enum RepairOemFucViewType
    {
        RepairOemTargetSelect,
        RepairOemExecuting,
        RepairOemSuccess,
        RepairOemFailed,
        包含OEM分区盘符选择页面 = RepairOemTargetSelect,
        PE工具制作指引,
    }
}
