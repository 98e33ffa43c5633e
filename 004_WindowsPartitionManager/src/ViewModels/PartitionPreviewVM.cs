/*
 * Shows a volume's contents as one flat list of folders for a tree view. The constructor loads the
 * top level on a background task. OnFolderExpanded later splices a folder's subfolders in right
 * after it, each followed by a placeholder when it holds entries, so the view can offer an
 * expander before that folder is read. Expanded folders are recorded so each one is queried once.
 * Changes reach the view through property notifications: IsLoading announces every property, and
 * each expansion replaces DiskDatas with a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using TS.Common;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    public class PartitionPreviewVM : VMBase
    {
        private bool _isLoading;

        public DelegateCommand ExecuteClose
        {
            get;
        }

        public DelegateCommand<object> ExecuteSelectedFolderChanged
        {
            get;
        }

        public DelegateCommand<object> ExecuteDoubleClickFolderExpanded
        {
            get;
        }

        public DelegateCommand<object> ExecuteFolderExpanded
        {
            get;
        }

        public bool IsLoading
        {
            get
            {
                return this._isLoading;
            }
            set
            {
                this._isLoading = value;
                // Passing null signals that every property changed, so setting IsLoading to false
                // after loading also makes bindings re-read DiskDatas.
                this.OnPropertyChanged(null);
            }
        }

        public List<DiskBase> DiskDatas
        {
            get;
            set;
        }

        /// <summary>
        /// Used as a set of folders already expanded; the byte value carries nothing.
        /// </summary>
        protected readonly SafeDictionary<DiskFolder, byte> _expandFolderDic;

        protected DiskBase _currSelectFolder;

        private readonly Volume _volume;

        private readonly DiskInfo _disk;

        public PartitionPreviewVM(Volume volume, DiskInfo disk)
        {
            this._volume = volume;
            this._disk = disk;
            this._expandFolderDic = new SafeDictionary<DiskFolder, byte>();
            this.ExecuteClose = new DelegateCommand(this.OnClose);
            // Anything that is not a DiskBase clears the selection to null.
            this.ExecuteSelectedFolderChanged = new DelegateCommand<object>(obj => this._currSelectFolder = obj as DiskBase);
            this.ExecuteFolderExpanded = new DelegateCommand<object>(this.OnFolderExpanded);
            this.ExecuteDoubleClickFolderExpanded = new DelegateCommand<object>(this.OnFolderExpanded);
            Task.Run(delegate
            {
                this.IsLoading = true;
                this.DiskDatas = new DiskQueryEngine(volume, disk).DoQuery(ScanDataType.File | ScanDataType.Folder, null);
                DiskFolder diskFolder = this.DiskDatas.FirstOrDefault() as DiskFolder;
                bool hasChild;
                if (diskFolder == null)
                {
                    hasChild = false;
                }
                else
                {
                    int? num = diskFolder.ChildCount2;
                    int num2 = 0;
                    // A null ChildCount2 counts as having no children.
                    hasChild = (num.GetValueOrDefault() > num2 & num != null);
                }
                if (hasChild)
                {
                    IEnumerable<DiskFolder> enumerable = from x in diskFolder.Children
                                                         where x is DiskFolder
                                                         select (DiskFolder)x;
                    foreach (DiskFolder diskFolder2 in enumerable)
                    {
                        diskFolder2.Parent = diskFolder;
                        this.DiskDatas.Add(diskFolder2);
                    }
                    // This runs as a second pass, so each placeholder lands after every root
                    // subfolder rather than beside its own folder.
                    foreach (DiskFolder diskFolder3 in enumerable)
                    {
                        if (TS.Common.AA.HasDiskChildren2(diskFolder3))
                        {
                            this.DiskDatas.Add(new VirtualChildTreeItem(diskFolder3));
                        }
                    }
                }
                this.IsLoading = false;
                Thread.Sleep(1);
                CollectionViewSource collectionViewSource = new CollectionViewSource();
                collectionViewSource.Source = this.DiskDatas;
                // Refreshing the list's default view makes controls bound to it re-read its items.
                CollectionViewSource.GetDefaultView(collectionViewSource.Source).Refresh();
            });
        }

        /// <summary>
        /// Lists a folder's subfolders under it the first time it opens, each with a placeholder
        /// when it holds entries; the placeholder that stood for them goes. The volume's root is
        /// listed on loading.
        /// </summary>
        private void OnFolderExpanded(object obj)
        {
            DiskFolder folder = obj as DiskFolder;
            // Folders with no Parent, such as the root, are skipped. TryAdd returns false for a
            // folder already expanded, so repeat expand events do nothing.
            if (folder == null || folder.Parent == null || !this._expandFolderDic.TryAdd(folder, 0))
            {
                return;
            }
            folder.IsExpanded = true;
            Task.Run(delegate
            {
                // The returned list is ignored; the loop below reads folder.Children after the
                // query.
                new DiskQueryEngine(this._volume, this._disk).DoQuery(ScanDataType.File | ScanDataType.Folder, folder);
                List<DiskBase> items = new List<DiskBase>();
                foreach (DiskFolder child in folder.Children.OfType<DiskFolder>())
                {
                    child.Parent = folder;
                    items.Add(child);
                    if (TS.Common.AA.HasDiskChildren2(child))
                    {
                        items.Add(new VirtualChildTreeItem(child));
                    }
                }
                // Drops the placeholder that stood for this folder before its real children go in.
                // With [Root, A, B, placeholder of A], and A holding C (with entries) and D,
                // filtering leaves [Root, A, B]; A is at index 1, so inserting at 2 gives [Root,
                // A, C, placeholder of C, D, B].
                List<DiskBase> datas = this.DiskDatas.Where(x => !(x is VirtualChildTreeItem item && item.Parent == folder)).ToList();
                // If folder is not in the list, IndexOf gives -1 and the items go to the front.
                datas.InsertRange(datas.IndexOf(folder) + 1, items);
                // A new list instance is assigned, so the binding sees a changed reference when
                // notified.
                this.DiskDatas = datas;
                this.OnPropertyChanged(nameof(this.DiskDatas));
            });
        }

        public void OnClose()
        {
            // Requests a generation 0 collection; Optimized mode lets the runtime skip it if
            // collecting now would not be productive.
            GC.Collect(0, GCCollectionMode.Optimized);
        }
    }
}
