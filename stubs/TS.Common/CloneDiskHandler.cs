// Stand-in for the outside library TS.Common: the record flags of a disk clone, which tell a
// finished clone from one that still owes its boot repair or did not end.
namespace TS.Common.Model
{
    public class CloneDiskHandler
    {
        public const string CompleteFlag = "Complete";
        public const string RepairBootCompleteFlag = "RepairBootComplete";
        public const string IncompleteFlag = "Incomplete";
        public const string IncompleteRepairBootFlag = "IncompleteRepairBoot";
    }
}
