using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    ///  通用实体类
    /// </summary>
    public class CommonCarbageItemInfo : BindBase
    {
        /// <summary>
        /// File path, size and check state raise no change notification, so the view does not see
        /// changes made in code after binding.
        /// </summary>
        private string file_Path;

        public string File_Path
        {
            get { return file_Path; }
            set { file_Path = value; }
        }

        private long file_Size;

        public long File_Size
        {
            get { return file_Size; }
            set { file_Size = value; }
        }

        /// <summary>
        /// New items start checked, so they are selected for cleaning by default.
        /// </summary>
        private bool isCheckedItem = true;

        public bool IsCheckedItem
        {
            get { return isCheckedItem; }
            set { isCheckedItem = value; }
        }

        /// <summary>
        /// Selection in the cleanup details; null when only some of the entries below are selected.
        /// </summary>
        public bool? IsSelected { get; set; } = true;

        /// <summary>
        /// The row this entry is listed under in the cleanup details; null for a top row.
        /// </summary>
        public object Parent { get; set; }

        /// <summary>
        /// An entry is one file.
        /// </summary>
        public int FileCount => 1;
    }
}
