/*
 * Holds the progress state of one cleanup group: a type code, a progress value, a total size, a
 * status code and an expanded flag, plus the per-item progress entries under it. CurrentProgress,
 * CarbageTotalSzie, CurrentCleanStats and IsExpanded are set through BindBase's SetProperty.
 * CarbageType and the item list are written straight to their fields.
 */
using System.Collections.Generic;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class CarbageCleanProgressInfo : BindBase
    {
        private int carbageType;

        public int CarbageType
        {
            get { return carbageType; }
            set { carbageType = value; }
        }

        private double currentProgress;

        public double CurrentProgress
        {
            get { return currentProgress; }
            set { SetProperty(ref currentProgress, value); }
        }

        private double carbageTotalSzie;

        public double CarbageTotalSzie
        {
            get { return carbageTotalSzie; }
            set { SetProperty(ref carbageTotalSzie, value); }
        }

        private int currentCleanStats;

        public int CurrentCleanStats
        {
            get { return currentCleanStats; }
            set { SetProperty(ref currentCleanStats, value); }
        }

        private bool isExpanded = true;

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetProperty(ref isExpanded, value); }
        }

        /// <summary>
        /// Starts as an empty list, so items can be added without a null check. Replacing the list
        /// through the setter skips SetProperty.
        /// </summary>
        private List<CarbageCleanProgressItemInfo> carbageCleanProgressItemInfos = new List<CarbageCleanProgressItemInfo>();

        public List<CarbageCleanProgressItemInfo> CarbageCleanProgressItemInfos
        {
            get { return carbageCleanProgressItemInfos; }
            set { carbageCleanProgressItemInfos = value; }
        }

    }
}
