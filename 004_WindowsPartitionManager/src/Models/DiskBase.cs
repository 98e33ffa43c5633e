/*
 * Models one node in a tree of disks, partitions or folders, with bindable display state and links
 * to its children. CreateChilds turns ChildFileIds into the observable Children collection once,
 * looking up each id in the shared DiskDic, and AddChild attaches nodes directly. Each attached
 * child gets this node's Id as ParentId and the same ChildFolderDic reference, so one dictionary
 * is shared down a branch. ClearChilds undoes this recursively.
 */
namespace WindowsPartitionManager.Models
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Newtonsoft.Json;
    using ProtoBuf;
    using WindowsPartitionManager.Helper;

    /// <summary>
    /// 磁盘或分区或文件夹基类
    /// </summary>
    [ProtoContract]
    public class DiskBase : SelectedBindBase
    {
        /// <summary>
        /// 记录主键ID
        /// </summary>
        private int m_Id;

        /// <summary>
        /// 父级ID
        /// </summary>
        private int m_ParentId;

        /// <summary>
        /// 子关系锁
        /// </summary>
        private readonly object m_ChildLock = new object();

        /// <summary>
        /// 子文件ID列表
        /// </summary>
        private List<int> m_ChildFileIds = new List<int>();

        /// <summary>
        /// Bytes in a sector, the unit every sector count of a scan is in.
        /// </summary>
        public const int SectorSize = 512;

        #region Property

        /// <summary>
        /// 记录主键ID
        /// </summary>
        public int Id
        {
            // Id and ParentId are set directly rather than through SetProperty, unlike the
            // properties below, so they skip the base class's handling.
            get => m_Id;
            set => m_Id = value;
        }

        public int ParentId
        {
            get => m_ParentId;
            set => m_ParentId = value;
        }

        /// <summary>
        /// 挂载点路径
        /// eg.C:\
        /// </summary>
        protected string _fileName;

        public string FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }

        /// <summary>
        /// 挂载点
        /// </summary>
        private string m_MountPoint;

        public string MountPoint
        {
            get => m_MountPoint;
            set => SetProperty(ref m_MountPoint, value);
        }

        /// <summary>
        /// 完整路径
        /// </summary>
        private string m_FullPath;

        public virtual string FullPath
        {
            get => m_FullPath;
            set => SetProperty(ref m_FullPath, value);
        }

        /// <summary>
        /// 盘类型
        /// </summary>
        private FolderType m_FolderType;

        public FolderType FolderType
        {
            get => m_FolderType;
            set => SetProperty(ref m_FolderType, value);
        }

        /// <summary>
        /// 是否文件夹类型
        /// </summary>
        private bool m_IsFolder;

        public bool IsFolder
        {
            get => m_IsFolder;
            set => SetProperty(ref m_IsFolder, value);
        }

        /// <summary>
        /// 是否存在数据
        /// </summary>
        private bool m_IsDataSelected;

        public bool IsDataSelected
        {
            get => m_IsDataSelected;
            set => SetProperty(ref m_IsDataSelected, value);
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        private bool m_IsExpanded;

        public bool IsExpanded
        {
            get => m_IsExpanded;
            set => SetProperty(ref m_IsExpanded, value);
        }

        /// <summary>
        /// 层级
        /// </summary>
        private ushort m_Level;

        public ushort Level
        {
            get => m_Level;
            set => SetProperty(ref m_Level, value);
        }

        private bool m_IsHasChildItems;

        public bool IsHasChildItems
        {
            get => m_IsHasChildItems;
            set => SetProperty(ref m_IsHasChildItems, value);
        }

        /// <summary>
        /// 显示字号
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 占用比例
        /// </summary>
        public double Percentage { get; set; }

        /// <summary>
        /// 总大小
        /// </summary>
        public long Total { get; set; }

        /// <summary>
        /// 已用大小
        /// </summary>
        public long Used { get; set; }

        /// <summary>
        /// 是否固定项
        /// </summary>
        public bool Fixed { get; set; }

        /// <summary>
        /// 子文件ID列表（可能含子文件夹里的）
        /// 注意目前作用是为了传送给后台
        /// 目前需求修改为只需子文件列表不要递归到子文件夹
        /// </summary>
        public List<int> ChildFileIds
        {
            // The lock covers only fetching the reference. The list returned is the same instance
            // NoLockChildFileIds exposes, and AddFileIds and ClearChilds change it after the lock
            // is released.
            get
            {
                lock (m_ChildLock)
                {
                    return m_ChildFileIds;
                }
            }
        }

        /// <summary>
        /// 子文件ID列表（不加锁）
        /// </summary>
        public List<int> NoLockChildFileIds => m_ChildFileIds;

        /// <summary>
        /// 子文件夹容器
        /// </summary>
        public SafeDictionary<int, DiskBase> ChildFolderDic { get; private set; }

        /// <summary>
        /// 子文件（夹）容器
        /// </summary>
        public ObservableCollection<DiskBase> Children { get; set; }
        #endregion

        #region Pubulic Funciton

        /// <summary>
        /// Runs once: if Children already exists, even as the empty collection ClearChilds leaves,
        /// it returns without rebuilding. Reading ChildFileIds takes m_ChildLock again, which works
        /// because Monitor locks are reentrant on the same thread.
        /// </summary>
        public void CreateChilds()
        {
            lock (m_ChildLock)
            {
                if (Children == null)
                {
                    Children = new ObservableCollection<DiskBase>();
                }
                else
                {
                    return;
                }

                // 初始化子关系
                if (ChildFileIds != null)
                {
                    // For ids [5, 9] where 9 is absent from DiskDic, Children ends up holding node
                    // 5 only, and one ERROR_PARTITIONINFO_NOT_FIND result is raised.
                    foreach (var id in ChildFileIds)
                    {
                        var file = IoC.Get<MainWindowTreeManagement>().DiskDic.Get(id);
                        if (file == null)
                        {
                            OperationResultExecuteModel.Invoke((int)DataErrorCode.ERROR_PARTITIONINFO_NOT_FIND);
                            continue;
                        }

                        // The child gets the parent's dictionary reference and ParentId before it
                        // is added to Children.
                        file.ChildFolderDic = ChildFolderDic;
                        file.ParentId = Id;
                        Children.Add(file);
                    }
                }
            }
        }

        /// <summary>
        /// Needs Children to exist, normally by calling CreateChilds first; otherwise Add throws
        /// NullReferenceException. It does not check for duplicates or an existing parent.
        /// </summary>
        public void AddChild(DiskBase diskBase)
        {
            Children.Add(diskBase);
            diskBase.ParentId = Id;
            diskBase.ChildFolderDic = ChildFolderDic;
        }

        public void AddChild(IEnumerable<DiskBase> diskBases)
        {
            foreach (var diskBase in diskBases)
            {
                AddChild(diskBase);
            }
        }

        public void MoveChild(int oldIndex, int newIndex)
        {
            Children.Move(oldIndex, newIndex);
        }

        /// <summary>
        /// Only removes the node from Children; it keeps its ParentId and ChildFolderDic, and its
        /// id stays in ChildFileIds.
        /// </summary>
        public void RemoveChild(DiskBase diskBase)
        {
            Children.Remove(diskBase);
        }

        /// <summary>
        /// Each node in ChildFileIds and each node in Children gets ParentId -1, loses the shared
        /// dictionary and clears its own children. A node in both lists is processed twice. Missing
        /// ids are only logged, whereas CreateChilds raises an error result for them.
        /// </summary>
        public void ClearChilds()
        {
            foreach (var id in ChildFileIds)
            {
                var file = IoC.Get<MainWindowTreeManagement>().DiskDic.Get(id);
                if (file == null)
                {
                    Output.DebugWriteLine("找不到ID：" + id);
                    continue;
                }
                file.ParentId = -1;
                // Setting the child's dictionary to null before recursing makes the child's own
                // ChildFolderDic?.Clear do nothing. The shared dictionary is therefore emptied
                // once, by the node this call started on, and that also empties it for every node
                // sharing it.
                file.ChildFolderDic = null;
                file.ClearChilds();
            }

            if (Children != null)
            {
                foreach (var child in Children)
                {
                    child.ParentId = -1;
                    child.ChildFolderDic = null;
                    child.ClearChilds();
                }

                Children.Clear();
            }

            ChildFileIds.Clear();
            ChildFolderDic?.Clear();

        }

        /// <summary>
        /// Appends the ids as given, keeping duplicates; a null list makes AddRange throw
        /// ArgumentNullException. It works on the list the getter returns, outside m_ChildLock.
        /// </summary>
        public void AddFileIds(List<int> ids)
        {
            ChildFileIds.AddRange(ids);
        }
        #endregion
    }
}
