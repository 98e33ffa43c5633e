/*
 * Models one node of a file and folder tree for binding, with its name, path, size, type text,
 * modification date text and display flags. Nodes are linked in two ways: Parent with
 * FolderChildren, and CustomParent with Children, and the three methods here follow only the first
 * pair. CheckBoxShowUpdate pushes check box visibility down through FolderChildren,
 * CheckedNotifyUpdate rolls check states up through Parent to the root, and Copy builds a deep
 * copy of the FolderChildren subtree. Every setter raises a change notification on each
 * assignment, even when the value is unchanged.
 */
using System.Collections.ObjectModel;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 文件管理数据类
    /// </summary>
    public class FileManagerItem : BindBase
    {
        private bool isUpdateing;
        /// <summary>
        /// Nullable. CheckedNotifyUpdate writes null into a parent whose children do not all share
        /// one state.
        /// </summary>
        private bool? isChecked;
        private string name;
        private string fullPath;
        private double size;
        private string ending;
        private string lastMoidifiedDate;
        private bool isDirectory;
        private bool isDrive;
        private bool isDummy;
        private bool isCustom;
        private ObservableCollection<FileManagerItem> folderChildren;
        /// <summary>
        /// Not walked by CheckBoxShowUpdate or CheckedNotifyUpdate and not copied by Copy, so a
        /// copy starts with Children set to null.
        /// </summary>
        private ObservableCollection<FileManagerItem> children;
        /// <summary>
        /// Only CheckedNotifyUpdate reads this link, climbing it until it reaches a node whose
        /// Parent is null. Copy sets it on each copied node to that node's copied parent.
        /// </summary>
        private FileManagerItem parent;
        private FileManagerItem customParent;
        private bool isExpanded;
        private bool isSelected;
        private bool isShowCheck;

        /// <summary>
        /// 是否在更新
        /// </summary>
        public bool IsUpdateing
        {
            get
            {
                return isUpdateing;
            }
            set
            {
                isUpdateing = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 多状态框
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 全名
        /// </summary>
        public string FullPath
        {
            get
            {
                return fullPath;
            }
            set
            {
                fullPath = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 大小
        /// </summary>
        public double Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 类型
        /// </summary>
        public string Ending
        {
            get
            {
                return ending;
            }
            set
            {
                ending = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 最后修改日期
        /// </summary>
        public string LastMoidifiedDate
        {
            get
            {
                return lastMoidifiedDate;
            }
            set
            {
                lastMoidifiedDate = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 是否是文件夹
        /// </summary>
        public bool IsDirectory
        {
            get
            {
                return isDirectory;
            }
            set
            {
                isDirectory = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 判断是否是盘（盘就是es.exe显示的第一层节点）
        /// </summary>
        public bool IsDrive
        {
            get
            {
                return isDrive;
            }
            set
            {
                isDrive = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 判断是否是填充位
        /// （填充位就是加载子项时候，会优先创建一个填充位，目的是有子项的文件夹能出来小伸展收起小图标）
        /// </summary>
        public bool IsDummy
        {
            get { return isDummy; }
            set
            {
                isDummy = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 是否是虚拟节点
        /// </summary>
        public bool IsCustom
        {
            get
            {
                return isCustom;
            }
            set
            {
                isCustom = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 文件夹的子项
        /// </summary>
        public ObservableCollection<FileManagerItem> FolderChildren
        {
            get
            {
                return folderChildren;
            }
            set
            {
                folderChildren = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 虚拟父目录的子项
        /// </summary>
        public ObservableCollection<FileManagerItem> Children
        {
            get
            {
                return children;
            }
            set
            {
                children = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 文件的父目录
        /// </summary>
        public FileManagerItem Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 虚拟父目录
        /// </summary>
        public FileManagerItem CustomParent
        {
            get
            {
                return customParent;
            }
            set
            {
                customParent = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                isExpanded = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 是否显示勾选框
        /// </summary>
        public bool IsShowCheck
        {
            get
            {
                return isShowCheck;
            }
            set
            {
                isShowCheck = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 递归设置自身及子项是否显示勾选框
        /// </summary>
        public void CheckBoxShowUpdate(bool isShow)
        {
            // The node's own flag is set before its children's. A node whose FolderChildren is
            // null ends the recursion, and an empty collection ends it too, after a loop that does
            // nothing.
            IsShowCheck = isShow;
            if (FolderChildren == null)
                return;
            foreach (var child in FolderChildren)
            {
                child.CheckBoxShowUpdate(isShow);
            }
        }

        /// <summary>
        /// 根据同级项的勾选状态更新父目录的勾选状态
        /// </summary>
        public void CheckedNotifyUpdate()
        {
            // A root node has no parent, and that is where the upward walk stops.
            if (Parent == null)
                return;
            var siblings = Parent.FolderChildren;
            // Guards against a parent whose FolderChildren is null or empty. In that case the
            // parent's state is left as it is.
            if (siblings == null || siblings.Count == 0)
                return;
            // The first sibling's state is the candidate, and the calling item itself is among the
            // siblings. For siblings true, true, false the third one differs, so state becomes
            // null and the loop stops. For true, true, true it stays true, and for null, null it
            // stays null.
            bool? state = siblings[0].IsChecked;
            foreach (var sibling in siblings)
            {
                if (sibling.IsChecked != state)
                {
                    state = null;
                    break;
                }
            }
            // The parent's state must be written before recursing, because the parent's own call
            // compares it with its siblings to work out the grandparent's state. Each level up is
            // recomputed in turn.
            Parent.IsChecked = state;
            Parent.CheckedNotifyUpdate();
        }

        /// <summary>
        /// 复制当前项及其子项
        /// </summary>
        public FileManagerItem Copy(FileManagerItem parent, FileManagerItem customParent)
        {
            // Copies the data and flag properties but not IsUpdateing, IsExpanded, IsSelected or
            // Children, so those start as false or null in the copy. Parent and CustomParent come
            // from the arguments, not from this item, so the caller decides where the copy hangs.
            var item = new FileManagerItem
            {
                Name = Name,
                FullPath = FullPath,
                Size = Size,
                Ending = Ending,
                LastMoidifiedDate = LastMoidifiedDate,
                IsDirectory = IsDirectory,
                IsDrive = IsDrive,
                IsDummy = IsDummy,
                IsCustom = IsCustom,
                IsChecked = IsChecked,
                IsShowCheck = IsShowCheck,
                Parent = parent,
                CustomParent = customParent
            };
            // A null FolderChildren stays null in the copy. An empty one becomes a new empty
            // collection, so the copy never shares a collection with the original.
            if (FolderChildren != null)
            {
                item.FolderChildren = new ObservableCollection<FileManagerItem>();
                foreach (var child in FolderChildren)
                {
                    // Each child copy gets the new item as its Parent, so the copied subtree
                    // points into itself, while the same customParent is passed to every
                    // descendant. With a root and two children, three new items are made.
                    item.FolderChildren.Add(child.Copy(item, customParent));
                }
            }
            return item;
        }
    }
}
