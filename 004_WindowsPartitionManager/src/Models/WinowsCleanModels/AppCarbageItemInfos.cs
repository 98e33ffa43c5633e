
/*
 * Adds a file path, a size and a selection flag, initially true, to the shared item base.
 */
namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class AppCarbageItemInfos : CommonCarbageItemInfo
    {

        public string File_Path { get; set; }
        public long File_Size { get; set; }
        public bool IsCheckedItem { get; set; }= true;

    }
}
