using System.Windows;
using System.IO;
using System.Windows.Controls;
using TS.MvvmLight;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    /// 清理信息类
    /// </summary>
    public class WindowsGarbageInfo : BindBase
    {
        /// <summary>
        /// When the JSON has no "trash_category" or "trash_type", these defaults remain:
        /// WindowsCarbage and Deskto. Without a string enum converter, Newtonsoft writes and reads
        /// the enums as their numeric values, so reordering enum members changes the wire values.
        /// </summary>
        private GarbageCategoryType _category = GarbageCategoryType.WindowsCarbage;
        /// <summary>
        /// 垃圾类型，大分类，例如系统垃圾
        /// </summary>
        [JsonProperty("trash_category")]
        public GarbageCategoryType Trash_category
        {
            get { return _category; }
            set { _category = value; }
        }

        private GarbageSubType _type = GarbageSubType.Deskto;
        /// <summary>
        /// 垃圾类型，小分类，例如：浏览器垃圾
        /// </summary>
        [JsonProperty("trash_type")]
        public GarbageSubType Trash_type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _name = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _path = string.Empty;
        /// <summary>
        /// 清理路径
        /// </summary>
        [JsonProperty("path")]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// Kept separate from Name and starts empty. It only has a value where the sender fills
        /// "recycleBinName".
        /// </summary>
        private string _recycleBinName = string.Empty;
        /// <summary>
        /// 回收站名称
        /// </summary>
        [JsonProperty("recycleBinName")]
        public string RecycleBinName
        {
            get { return _recycleBinName; }
            set { _recycleBinName = value; }
        }

        private long _size;
        /// <summary>
        /// 大小
        /// </summary>
        [JsonProperty("size")]
        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// The backing field name differs from the property, but the key is "appIcon", the same key
        /// used by CleanNeedsClosedProcess.
        /// </summary>
        private string _actionExperence = string.Empty;
        /// <summary>
        /// 图标路径
        /// </summary>
        [JsonProperty("appIcon")]
        public string AppIcon
        {
            get { return _actionExperence; }
            set { _actionExperence = value; }
        }

        private bool _isChecked;
        /// <summary>
        /// Whether the entry is chosen for cleaning; the display groups carry it over.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }

        /// <summary>
        /// The entry's check in the cleanup details, as the details' three-state boxes set it; only a
        /// full check keeps it chosen.
        /// </summary>
        [JsonIgnore]
        public bool? IsSelected
        {
            get { return IsChecked; }
            set { SetProperty(ref _isChecked, value == true); }
        }
    }
}
