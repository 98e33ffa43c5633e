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
    }
}
