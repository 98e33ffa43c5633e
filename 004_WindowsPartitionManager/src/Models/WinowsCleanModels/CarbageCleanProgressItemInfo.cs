/*
 * Holds the cleanup state of one entry inside a CarbageCleanProgressInfo group. The app ID, status
 * code and total size are set through BindBase's SetProperty. The type code, name and icon path
 * are written straight to their fields.
 */
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class CarbageCleanProgressItemInfo : BindBase
    {
        private int appID;

        public int AppID
        {
            get { return appID; }
            set { SetProperty(ref appID, value); }
        }

        private int currentItemCleanStats;

        public int CurrentItemCleanStats
        {
            get { return currentItemCleanStats; }
            set { SetProperty(ref currentItemCleanStats, value); }
        }

        private double carbageItemTotalSzie;

        public double CarbageItemTotalSzie
        {
            get { return carbageItemTotalSzie; }
            set { SetProperty(ref carbageItemTotalSzie, value); }
        }

        /// <summary>
        /// Like CarbageType on the group, this code is stored without SetProperty, unlike the
        /// status and size above.
        /// </summary>
        private int carbageItemType;

        public int CarbageItemType
        {
            get { return carbageItemType; }
            set { carbageItemType = value; }
        }

        private string carbageItemName;

        public string CarbageItemName
        {
            get { return carbageItemName; }
            set { carbageItemName = value; }
        }

        private string iconPath;

        public string IconPath
        {
            get { return iconPath; }
            set { iconPath = value; }
        }

    }
}
