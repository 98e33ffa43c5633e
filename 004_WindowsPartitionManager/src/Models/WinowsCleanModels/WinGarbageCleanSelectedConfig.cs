using System;using System.Threading.Tasks;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class WinGarbageCleanSelectedConfig
    {
        /// <summary>
        /// A plain int, so an unset sub-type reads as 0 and cannot be told apart from a real 0.
        /// </summary>
        public int Garbage_SubType
        {
            get;
            set;
        }

        public string App_Name
        {
            get;set;
        }

        /// <summary>
        /// The category (GarbageCategoryType) the selected path belongs to.
        /// </summary>
        public int RowType { get; set; }

        /// <summary>
        /// The category's row of the current scan; not saved, filled in when the selection is read back.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public WindowsGarbageInfo RowInfo { get; set; }

        /// <summary>
        /// A path the user had selected for cleaning.
        /// </summary>
        public string SelectedPath { get; set; }
    }
}
