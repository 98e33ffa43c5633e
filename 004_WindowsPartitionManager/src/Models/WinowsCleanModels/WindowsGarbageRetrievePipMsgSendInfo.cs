/*
 * Holds a list of GarbageCategoryType values; the list is null until a caller assigns it.
 */
using System;using System.Threading.Tasks;using System.Collections.Generic;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class WindowsGarbageRetrievePipMsgSendInfo
    {
        public List<GarbageCategoryType> Trash_category
        {
            get;
            set;
        }
    }
}
