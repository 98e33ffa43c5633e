/*
 * Gathers one disk's health summary for display: identity and size text, interface and transfer
 * details, temperature, power counts, read and write totals, and a list of per-attribute rows.
 * Every setter goes through the base Set helper, and the selection state comes from
 * SelectedBindBase. BuildToString turns the whole object, nested rows included, into one JSON
 * string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models
{
    public class ShowSmartInfo : SelectedBindBase
    {
        /// <summary>
        /// Tempreture and Status are whole ints, so any fractional reading has to be rounded before
        /// it is assigned.
        /// </summary>
        int tempreture;
        public int Tempreture
        {
            get { return tempreture; }
            set { Set(ref tempreture, value); }
        }

        int status;
        public int Status
        {
            get { return status; }
            set { Set(ref status, value); }
        }

        double totalWriteData;
        public double TotalWriteData
        {
            get { return totalWriteData; }
            set { Set(ref totalWriteData, value); }
        }

        double totalReadData;
        public double TotalReadData
        {
            get { return totalReadData; }
            set { Set(ref totalReadData, value); }
        }

        long readAndWriteRate;
        public long ReadAndWriteRate
        {
            get { return readAndWriteRate; }
            set { Set(ref readAndWriteRate, value); }
        }

        long readAndTotalRate;
        public long ReadAndTotalRate
        {
            get { return readAndTotalRate; }
            set { Set(ref readAndTotalRate, value); }
        }

        string driveLetter;
        public string DriveLetter
        {
            get { return driveLetter; }
            set { Set(ref driveLetter, value); }
        }

        long powerCount;
        public long PowerCount
        {
            get { return powerCount; }
            set { Set(ref powerCount, value); }
        }
        long powerTimeOnHours;
        public long PowerTimeOnHours
        {
            get { return powerTimeOnHours; }
            set { Set(ref powerTimeOnHours, value); }
        }
        string supportFeatures;
        public string SupportFeatures
        {
            get { return supportFeatures; }
            set { Set(ref supportFeatures, value); }
        }
        string interfaceType;
        public string InterfaceType
        {
            get { return interfaceType; }
            set { Set(ref interfaceType, value); }
        }

        string transferMode;
        public string TransferMode
        {
            get { return transferMode; }
            set { Set(ref transferMode, value); }
        }

        /// <summary>
        /// A plain List raises no change events, so adding or removing rows in place is invisible
        /// to bindings; assign a new list so the property itself changes.
        /// </summary>
        List<ShowAttribute> showAttributeCollection;
        public List<ShowAttribute> ShowAttributeCollection
        {
            get { return showAttributeCollection; }
            set { Set(ref showAttributeCollection, value); }
        }

        int diskIndex;
        public int DiskIndex
        {
            get { return diskIndex; }
            set { Set(ref diskIndex, value); }
        }

        string diskType;
        public string DiskType
        {
            get { return diskType; }
            set { Set(ref diskType, value); }
        }

        string diskName;
        public string DiskName
        {
            get { return diskName; }
            set { Set(ref diskName, value); }
        }

        /// <summary>
        /// Free space and size are kept as ready-made text, so any unit formatting happens before
        /// assignment, and ordering them compares strings, not sizes.
        /// </summary>
        string diskFreeSpace;
        public string DiskFreeSpace
        {
            get { return diskFreeSpace; }
            set { Set(ref diskFreeSpace, value); }
        }

        string diskSize;
        public string DiskSize
        {
            get { return diskSize; }
            set { Set(ref diskSize, value); }
        }

        /// <summary>
        /// Like the size fields, this is held as text rather than as a number.
        /// </summary>
        string allowMaximumLBA;
        public string AllowMaximumLBA
        {
            get { return allowMaximumLBA; }
            set { Set(ref allowMaximumLBA, value); }
        }

        /// <summary>
        /// The summary as text, for the log.
        /// </summary>
        public string BuildToString()
        {
            // Json.NET writes each public readable property, so the ShowAttributeCollection rows
            // appear inline and a null list is written as null; the selection flags are left out
            // because they carry IgnoreDataMember.
            return JsonConvert.SerializeObject(this);
        }
    }
}
