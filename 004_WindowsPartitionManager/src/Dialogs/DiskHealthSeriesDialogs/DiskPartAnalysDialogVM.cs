/*
 * View model for a dialog that shows a partition's cluster map as Path shapes and lets the user
 * choose the disk and partition to analyse from App.DiskInfoCollection. The constructor and
 * OnUpdateDiskInfo both pick SelectDisk, AnalysSelectDisk and SelectPartition by matching disk and
 * partition Index values. OnExcuteSetFocus must run first: it stores the map's ItemsControl and
 * its ToolTipPath tooltip, and it attaches the button handlers that the mouse commands rely on.
 * Mouse moves map the pointer's X position through _DictionaryArea to a cluster number and sample
 * text for the tooltip. A click on a Path resets every path in PathCollection and then highlights
 * the clicked one and its matching volume paths; the press point and drag flags are shared so a
 * drag neither updates the tooltip nor counts as a click.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using TS.Common;
using TS.MvvmLight.Command;
using TS.MvvmLight.Messaging;
using WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    public partial class DiskPartAnalysDialogVM : PageVMBase
    {
        /// <summary>
        /// 当前工具提示控件    
        /// </summary>
        private ToolTip _ToolTip;
        /// <summary>
        /// 当前分区列表控件
        /// </summary>
        private ItemsControl _ItemsControl;
        /// <summary>
        /// Areas the map is split into, read by OnExcuteMouseMove: each value gives a pixel span
        /// from StartIndex.X to EndIndex.X, plus Start, Count_total and count_used for the tooltip
        /// text.
        /// </summary>
        private Dictionary<int, ClusterAreaInfo> _DictionaryArea = new Dictionary<int, ClusterAreaInfo>();
        /// <summary>
        /// Set by the PreviewMouseLeftButtonDown handler and cleared on button up; while it is set,
        /// mouse moves only test for a drag and leave the tooltip alone.
        /// </summary>
        private bool _IsLeftMouseButtonDown;
        //记录鼠标左键单击的位置坐标
        private Point _PointDown;
        //鼠标已移动
        private bool _IsMouseMove;
        /// <summary>
        /// 总簇数
        /// </summary>
        public long TotalClusters { get; set; } = 0;
        /// <summary>
        /// 已用簇数
        /// </summary>
        public long UsedClusters { get; set; } = 0;
        /// <summary>
        /// 图元集合
        /// </summary>
        public ObservableCollection<Path> PathCollection { get; set; }
        /// <summary>
        /// 工具提示内容
        /// </summary>
		public string ToolTipContent { get; set; }
        /// <summary>
        /// 是否打开工具提示
        /// </summary>
        public bool IsToolTipOpen { get; set; } = false;

        /// <summary>
        /// 是否进行分区分析
        /// </summary>
        public bool IsPartAnalys { get; set; } = true;

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsOpen { get; set; }
        /// <summary>
        /// SMART信息
        /// </summary>
        public ShowSmartInfo ShowSmartInfo { get; set; } 

        /// <summary>
        /// 选中的磁盘
        /// </summary>
        public DiskInfo SelectDisk { get; set; }
        /// <summary>
        /// 分析选中的磁盘
        /// </summary>
        public DiskInfo AnalysSelectDisk { get; set; }
        /// <summary>
        /// 选中的分区
        /// </summary>
        public PartitionInfo SelectPartition { get; set; }
        /// <summary>
        /// 磁盘列表
        /// </summary>
        public ObservableCollection<DiskInfo> DiskInfoCollection { get; set; }


        /// <summary>
        /// Runs after the disk information refreshes. It rebuilds the lists from
        /// App.DiskInfoCollection.Disks and keeps the disk and partition selection pointing at
        /// the same disk and partition numbers, because the old objects are replaced.
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
            // IsOpen is reset to false on every refresh, whichever branch below runs.
            IsOpen = false;
            //保存分析信息
            DiskInfo diskInfo = new DiskInfo { Index = PartitionInfo.OwerDisk.Index };
            // Builds a detached copy of the dialog's partition that carries only Analysis,
            // Mount_point and System_type, inside a new DiskInfo with the same disk Index.
            diskInfo.Partitions.Add(new PartitionInfo()
            {
                OwerDisk = diskInfo,
                Analysis = PartitionInfo.Analysis,
                Mount_point = PartitionInfo.Mount_point,
                System_type = PartitionInfo.System_type
            });
            // Passes the refreshed disk list and the copy to FindPartitionInAllDisk.
            FindPartitionInAllDisk(App.DiskInfoCollection.Disks, diskInfo.Partitions[0]);
            // Analysis is written back after the call, so the copy holds PartitionInfo.Analysis
            // whatever the call changed.
            diskInfo.Partitions[0].Analysis = PartitionInfo.Analysis;


            // The current selection is captured before DiskInfoCollection is replaced, because
            // only its Index values are used to find the matching objects in the new list.
            var oldDisk = SelectDisk;
            var oldPart = SelectPartition;
            //如果右侧磁盘地图正在显示一个磁盘的分区，则左侧列表需要显示与右侧一样的磁盘的分区
            if (GlobalBehaviorPart && oldPart != null)
            {
                // Partition mode: the list is rebuilt and the same disk Index and partition Index
                // are looked up. The method returns here even when nothing matches or IsPartAnalys
                // is false, and then the selection properties keep their old objects.
                DiskInfoCollection = new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks);
                // Disks are matched by number.
                var disk = DiskInfoCollection.FirstOrDefault(e => e.Index == oldDisk.Index);
                // A missing disk gives a null partition through the null-conditional chain instead
                // of throwing.
                var partition = disk?.Partitions?.FirstOrDefault(e => e.Index == oldPart.Index);
                if (disk != null && partition != null && IsPartAnalys == true)//检测到正确的磁盘和分区，更改磁盘柱状图显示分区信息
                {
                    SelectDisk = disk;
                    AnalysSelectDisk = disk;
                    SelectPartition = partition;
                    // The dialog's analysis result is copied onto the newly selected partition
                    // object, so the map still has its data after the refresh.
                    SelectPartition.Analysis = PartitionInfo.Analysis;
                }
                return;
            }

            //如果右侧磁盘地图正在显示整个磁盘，则你分列表需要刷新，选中与右侧一致的磁盘，显示所有分区
                if (GlobalBehaviorDisk && oldDisk != null)
                {
                    // Whole-disk mode, which the constructor sets: a matching disk is enough for
                    // the selection to change.
                    DiskInfoCollection = new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks);
                    var disk = DiskInfoCollection.FirstOrDefault(e => e.Index == oldDisk.Index);
                    // The partition lookup uses oldPart?.Index, so with no old partition nothing
                    // matches and SelectPartition becomes null below.
                    var partition = disk?.Partitions?.FirstOrDefault(e => e.Index == oldPart?.Index);
                    if (disk != null && IsPartAnalys == true)//检测到正确的磁盘,更改磁盘柱状图显示磁盘信息
                    {
                        SelectDisk = disk;
                        AnalysSelectDisk = disk;
                        SelectPartition = partition;
                    }
                    return;
                }


            //无特殊情况，磁盘管理中无选中项目，更新分析
            //左侧分区列表不变，只更新
            if (App.DiskInfoCollection.Disks.Select(e=>e.Partitions.Count).Sum() == TotalPartitionCount &&  GlobalBehaviorPart ==false)
            {
                // Reached only when the total partition count over all disks still equals
                // TotalPartitionCount and partition mode is off. The list objects are kept and
                // only the analysis on the current partition is refreshed, so SelectPartition must
                // not be null here.
                SelectPartition.Analysis = PartitionInfo.Analysis;
                return;
            }

            //更新了分析参数，完全刷新分区列表，并自动选中刚刚传入的分区
            DiskInfoCollection = new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks);
            // Otherwise the partition layout changed: the list is rebuilt and the selection
            // follows the dialog's own PartitionInfo by disk Index and partition Index. Either
            // match may be null.
            var matchedDisk = DiskInfoCollection.FirstOrDefault(e => e.Index == PartitionInfo.OwerDisk.Index);
            var matchedPartition = matchedDisk?.Partitions?.FirstOrDefault(e => e.Index == PartitionInfo.Index);
            // With IsPartAnalys false the new list is shown, but the selection properties keep
            // their old objects.
            if (IsPartAnalys == true)
            {
                SelectDisk = matchedDisk;
                AnalysSelectDisk = matchedDisk;
                SelectPartition = matchedPartition;
            }
        }


        /// <summary>
        /// Selects the partition in the live disk list that has the same disk Index and partition
        /// Index as partitionInfo. SelectDisk and AnalysSelectDisk are taken from that match's
        /// OwerDisk, so all three are null when nothing matches. The mode flags set here decide
        /// which branch OnUpdateDiskInfo takes.
        /// </summary>
        public DiskPartAnalysDialogVM(PartitionInfo partitionInfo)
        {
            PartitionInfo = partitionInfo;
            //判断当前磁盘列表是否为磁盘管理器的
            GlobalBehaviorDisk = true;
            GlobalBehaviorPart = false;
            DiskInfoCollection = new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks);
            SelectPartition = DiskInfoCollection.FirstOrDefault(e => e.Index == partitionInfo?.OwerDisk.Index)?.
                Partitions?.FirstOrDefault(e => e.Index == partitionInfo?.Index);
            SelectDisk = SelectPartition?.OwerDisk;
            AnalysSelectDisk = SelectPartition?.OwerDisk;

            //保存分析信息
            DiskInfo diskInfo = new DiskInfo { Index = partitionInfo.OwerDisk.Index };
            // Same detached copy and FindPartitionInAllDisk call as in OnUpdateDiskInfo, built
            // here from the constructor argument.
            diskInfo.Partitions.Add(new PartitionInfo()
            {
                OwerDisk = diskInfo,
                Analysis = partitionInfo.Analysis,
                Mount_point = partitionInfo.Mount_point,
                System_type = partitionInfo.System_type
            });
            FindPartitionInAllDisk(App.DiskInfoCollection.Disks, diskInfo.Partitions[0]);
            diskInfo.Partitions[0].Analysis = partitionInfo.Analysis;
        }


        /// <summary>
        /// Each of these properties builds a new DelegateCommand on every read, so each evaluation
        /// by a binding gets a fresh instance.
        /// </summary>
        public DelegateCommand<MouseEventArgs> ExecuteMouseMove => new DelegateCommand<MouseEventArgs>(OnExcuteMouseMove);
        public DelegateCommand ExecuteMouseLeave => new DelegateCommand(OnExcuteMouseLeave);
        public DelegateCommand<object> ExecuteSetFocus => new DelegateCommand<object>(OnExcuteSetFocus);
        public DelegateCommand<object> ExcuteSelectDiskChanged => new DelegateCommand<object>(SelectDiskChanged);
        public DelegateCommand<object> ExcuteSelectPartitionChanged => new DelegateCommand<object>(SelectPartitionChanged);
        public DelegateCommand ExcuteCheckDiskOrPartition => new DelegateCommand(OnExcuteCheckDiskOrPartition);
       

        /// <summary>
        /// Sends a one-button tip dialog through the messenger with the WPM_ERROR_1006 text.
        /// </summary>
        private void IsSmallPart(PartitionInfo e)
        {
            Messenger.Default.Send(new TipDialogView() { IsOneButton = true, Content = LanguageHelper.GetString("WPM_ERROR_1006") });
        }
        
         /// <summary>
         /// Sends a one-button tip dialog through the messenger with the WPM_ERROR_1005 text.
         /// </summary>
         private void CheckDiskOrPartition(PartitionInfo e)
        {
            Messenger.Default.Send(new TipDialogView() { IsOneButton = true, Content = LanguageHelper.GetString("WPM_ERROR_1005") });
        }

        /// <summary>
        /// Only AnalysSelectDisk changes, and SelectDisk keeps its value. SelectPartition is
        /// cleared so no partition of the previous disk stays selected. A sender that is not a
        /// ComboBox, or an item that is not a DiskInfo, sets AnalysSelectDisk to null.
        /// </summary>
        public void SelectDiskChanged(object sender)
        {

            AnalysSelectDisk = (sender as ComboBox)?.SelectedItem as DiskInfo;
            SelectPartition = null;
        }

        /// <summary>
        /// Same pattern for the partition combo box; an item that is not a PartitionInfo yields
        /// null.
        /// </summary>
        public void SelectPartitionChanged(object sender)
        {
            SelectPartition = (sender as ComboBox)?.SelectedItem as PartitionInfo;
        }


        /// <summary>
        /// 当鼠标离开分区列表
        /// </summary>
        private void OnExcuteMouseLeave()
        {
            // A closed tooltip needs no hit test.
            if (!IsToolTipOpen) return;
            // Hit-tests the tooltip at the pointer position in its own coordinates. A hit means
            // the pointer has moved from the list onto the tooltip, so the tooltip stays open.
            var result = VisualTreeHelper.HitTest(_ToolTip, Mouse.GetPosition(_ToolTip));
            if (result == null)
            {
                IsToolTipOpen = false;
            }
        }

        /// <summary>
        /// 当鼠标移动
        /// </summary>
        /// <param name="e"></param>
        private void OnExcuteMouseMove(MouseEventArgs e)
        {
            // While the left button is held, the pointer is only compared with the system drag
            // distances. Once _IsMouseMove is set, it stays set until the next button down, and
            // the button-up handler then ignores the release.
            if (_IsLeftMouseButtonDown)
            {
                if (_IsMouseMove) return;
                var point = Mouse.GetPosition(_ItemsControl);
                if ((Math.Abs(_PointDown.X - point.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                    (Math.Abs(_PointDown.Y - point.Y) > SystemParameters.MinimumVerticalDragDistance))
                {
                    _IsMouseMove = true;
                }
                return;
            }

            Point xpoint = e.GetPosition(_ItemsControl);
            // Only X is checked against the margins, so the vertical position never closes the
            // tooltip here.
            if (xpoint.X < _ItemsControl.Margin.Left ||
                xpoint.X > _ItemsControl.ActualWidth - _ItemsControl.Margin.Right)
            {
                IsToolTipOpen = false;
                return;
            }
            if (IsToolTipOpen == false) IsToolTipOpen = true;

            // Because OnExcuteSetFocus sets Placement to Relative, these offsets count from the
            // list's top-left. The tooltip is centred on the pointer's X, and its bottom edge sits
            // 4 pixels below the list's top.
            _ToolTip.HorizontalOffset = xpoint.X - (_ToolTip.ActualWidth / 2);
            _ToolTip.VerticalOffset = -_ToolTip.ActualHeight + 4;


            // Spans are half-open, so a pointer exactly on EndIndex.X belongs to the next area.
            foreach (var clusterArea in _DictionaryArea)
            {//clusterArea.Key 是簇的编号，也是字典的关键词
                var start = clusterArea.Value.StartIndex;
                var end = clusterArea.Value.EndIndex;
                var length = end.X - start.X;
                // For the matching area, clusterNum below is TotalClusters * xpixel / length
                // floored, then scaled by Total_clusters / TotalClusters and floored again.
                // Example: TotalClusters 1000, area 200 px wide, pointer 50 px in gives 1000 / 4 =
                // 250, times 2000 / 1000 = 500. At xpixel 0 the divisor is infinite and the result
                // is 0. If TotalClusters is 0 the product is NaN, and Convert.ToInt64 throws
                // OverflowException.
                if (xpoint.X < start.X || xpoint.X >= end.X) continue;
                //获取相对于网格最左侧的像素值
                var xpixel = xpoint.X - start.X;
                //获取单个簇大小
                var clusterSize = SelectPartition.Block_size;
                //获取总簇数
                var clusterCount = TotalClusters;
                //获取分析中最大的簇
                var maxCluster = (ulong)SelectPartition.Analysis.Total_clusters;
                //计算鼠标所在位置对应的簇号
                var clusterNum = Convert.ToInt64(Math.Floor(Math.Floor(clusterCount / (length / (xpixel + 0.0))) * (maxCluster / (TotalClusters + 0.0))));
                // Byte position of that cluster on the disk: cluster number times Block_size plus
                // the partition's Disk_offset. It is only shown as a size string. The sample read
                // below uses the offset within the partition, without Disk_offset.
                var bytesNum = clusterNum * clusterSize + SelectPartition.Disk_offset;
                // The sample bytes are flattened into one array and a 500-byte window is read at
                // clusterSize*clusterNum. The cast to int and the fixed length mean the window
                // must lie inside the flattened sample; otherwise ArraySegment throws. Unknown
                // file systems, and an analysis that brought no sample, skip the read and show "NA".
                string utf8String = SelectPartition.System_type == FileSystemType.UnKnown || SelectPartition.Analysis?.SampleClusterData == null ?
                    "NA" : Encoding.UTF8.GetString(new ArraySegment<byte>(SelectPartition.Analysis.SampleClusterData.SelectMany(e => e).ToArray(),
                        (int)(clusterSize * clusterNum), 500));
                // Cuts the text at the first character whose code is below byte.MaxValue (255),
                // keeping only the leading run of characters at or above that value.
                for (int i = 0; i < utf8String.Length; i++)
                {
                    if (utf8String[i] < byte.MaxValue)
                    {
                        utf8String = utf8String.Substring(0, i);
                        break;
                    }
                }
                // The base text takes the computed cluster number, the byte position and the
                // sample text.
                ToolTipContent = string.Format(LanguageHelper.GetString("MVVM_TOOLTIP_CONTENT"),
                    clusterNum, ((double)bytesNum).ToSizeString(), utf8String);
                // Areas with used clusters get the cluster range and the file count appended; for
                // example, Start 100 and Count_total 50 show the range 100 to 149.
                if (clusterArea.Value.count_used > 0)
                {
                    ToolTipContent += string.Format(LanguageHelper.GetString("INTERFACE_CLUSTER_RANG")
                                                    , clusterArea.Value.Start, clusterArea.Value.Start + clusterArea.Value.Count_total - 1);
                    ToolTipContent += "\r\n" + LanguageHelper.GetString("INTERFACE_FILE_NUMBER") + clusterArea.Value.count_used;
                }
                else
                {
                    // Otherwise the text is rebuilt with the area's Start in place of the computed
                    // cluster number.
                    ToolTipContent = string.Format(LanguageHelper.GetString("MVVM_TOOLTIP_CONTENT"), clusterArea.Value.Start, ((double)bytesNum).ToSizeString(), utf8String);
                }
                // Only the first area that contains the pointer is handled.
                return;
            }
        }

        /// <summary>
        /// 当设置焦点
        /// </summary>
        /// <param name="e"></param>        
        private void OnExcuteSetFocus(object e)
        {

            // Must run before the mouse commands, which use the control and tooltip stored here.
            // FindResource throws when ToolTipPath cannot be found in the resource lookup. The
            // button handlers below are added on each call.
            _ItemsControl = e as ItemsControl;
            var tooTip = (ToolTip)_ItemsControl.FindResource("ToolTipPath");
            _ToolTip = tooTip;

            // Attaching the tooltip to the list with Relative placement lets OnExcuteMouseMove
            // position it through offsets from the list's top-left.
            _ItemsControl.ToolTip = _ToolTip;
            _ToolTip.PlacementTarget = _ItemsControl;
            _ToolTip.Placement = PlacementMode.Relative;

            // On release, a press that turned into a drag is ignored; otherwise a click on a Path
            // highlights it.
            _ItemsControl.PreviewMouseLeftButtonUp += (s, ex) =>
            {
                _IsLeftMouseButtonDown = false;
                if (_IsMouseMove) return;
                var path = ex.OriginalSource as Path;
                if (path != null)
                {
                    // Every path is first reset to #FF282e3f for both fill and stroke, so only the
                    // paths coloured below stand out.
                    foreach (var item in PathCollection)
                    {//设置簇背景为正常色调
                        item.Fill = new BrushConverter().ConvertFromString("#FF282e3f") as Brush;
                        item.Stroke = new BrushConverter().ConvertFromString("#FF282e3f") as Brush;
                    }
                    var selectedPath = path;
                    var name = path.Tag as string;
                    int index;
                    // A Tag that is not an integer leaves index at 0, and the string Tag still
                    // decides the colour below.
                    Int32.TryParse(name, out index);
                    // The outer switch has only a default branch, so every tag reaches the inner
                    // switch.
                    switch (name)
                    {
                        default:
                            switch (name)
                            {
                                // qtfs and unknow tags get the #FFF2A8F2 fill, and the fat32,
                                // ntfs, fat, exfat and refs tags get #bcde4c. Both use the
                                // #FF565864 stroke, and any other tag keeps the reset colour.
                                case "qtfs":
                                case "unknow":
                                    selectedPath.Fill = new BrushConverter().ConvertFromString("#FFF2A8F2") as Brush;
                                    selectedPath.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                    break;
                                case "fat32":
                                case "ntfs":
                                case "fat":
                                case "exfat":
                                case "refs":
                                    selectedPath.Fill = new BrushConverter().ConvertFromString("#bcde4c") as Brush;
                                    selectedPath.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                    break;
                                default:
                                    break;
                            }
                             // On a dynamic disk, every path tagged with the volume label, an
                             // underscore and index gets the #bcde4c highlight.
                             if (SelectDisk?.Is_dynamic == true)
                            {
                                var volumePath = PathCollection.Where(c => c.Tag?.ToString() == $"{LanguageHelper.GetString("MVVM_LB_VOLUME")}_{index}");
                                foreach (var volume in volumePath)
                                {
                                    volume.Fill = new BrushConverter().ConvertFromString("#bcde4c") as Brush;
                                    volume.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                };
                            }
                            else
                            {
                                // On other disks, index is reduced by the volume label's length
                                // plus one before the lookup. For example, with a 6-character
                                // label an index of 7 becomes 0.
                                index = index - LanguageHelper.GetString("MVVM_LB_VOLUME").Length - 1;
                                if (SelectPartition?.Analysis != null)
                                {
                                    // Only Normal partitions are searched, and a file-system name
                                    // shorter than 2 characters skips the highlight.
                                    var xpartition = SelectDisk?.Partitions.Where(d =>
                                        d.Partition_type == PartitionType.Normal)?.FirstOrDefault(d => d.Index == index);
                                    if (xpartition?.System_type.ToString().Length >= 2)
                                    {
                                        // Paths tagged with index followed by the volume label are
                                        // coloured by the partition's file-system name: the
                                        // localized FAT and large-type names and NTFS get #bcde4c,
                                        // qtfs gets #FFF2A8F2, and anything else keeps the reset
                                        // colour.
                                        var newPath = PathCollection.Where(d => d.Tag?.ToString() == index + LanguageHelper.GetString("MVVM_LB_VOLUME")).ToArray();
                                        foreach(var pa in newPath)
                                        {
                                            // The single | evaluates both comparisons; for these
                                            // booleans the result is the same as with ||.
                                            if (xpartition.System_type.ToString().Equals(LanguageHelper.GetString("FORMAT_FAT_TYPE"))| xpartition.System_type.ToString().Equals(LanguageHelper.GetString("FORMAT_LARGE_TYPE")))
                                            {
                                                pa.Fill = new BrushConverter().ConvertFromString("#bcde4c") as Brush;
                                                pa.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                                continue;
                                            }
                                            switch (xpartition.System_type.ToString())
                                            {
                                                case "NTFS":
                                                    pa.Fill = new BrushConverter().ConvertFromString("#bcde4c") as Brush;
                                                    pa.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                                    break;
                                                case "qtfs":
                                                    pa.Fill = new BrushConverter().ConvertFromString("#FFF2A8F2") as Brush;
                                                    pa.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                       
                                    }
                                }
                                else
                                {
                                    // This branch runs when the disk has no bitmap. With no
                                    // SelectDisk no partition is found, and it matches paths by
                                    // PartitionOriginalIndex rather than by partition number.
                                    var partition = SelectDisk?.Partitions.Where(d =>
                                        d.Partition_type == PartitionType.Normal)?.FirstOrDefault(d => d.Index == index);
                                    if (partition?.System_type.ToString().Length >= 2)
                                    {
                                        // In this branch the path tag is built from
                                        // NativePartitionIndex instead of index.
                                        var newPath = PathCollection.Where(d => d.Tag?.ToString() == partition.NativePartitionIndex + LanguageHelper.GetString("MVVM_LB_VOLUME"));
                                        foreach (var pa in newPath)
                                        {
                                            if (partition.System_type.ToString().Equals(LanguageHelper.GetString("FORMAT_FAT_TYPE")) | partition.System_type.ToString().Equals(LanguageHelper.GetString("FORMAT_LARGE_TYPE")))
                                            {
                                                pa.Fill = new BrushConverter().ConvertFromString("#bcde4c") as Brush;
                                                pa.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                                continue;
                                            }
                                            switch (partition.System_type.ToString())
                                            {
                                                case "NTFS":
                                                    pa.Fill = new BrushConverter().ConvertFromString("#bcde4c") as Brush;
                                                    pa.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                                    break;
                                                case "qtfs":
                                                    pa.Fill = new BrushConverter().ConvertFromString("#FFF2A8F2") as Brush;
                                                    pa.Stroke = new BrushConverter().ConvertFromString("#FF565864") as Brush;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            };

            // A button down starts a new gesture: it stores the press point for the drag test and
            // clears the moved flag.
            _ItemsControl.PreviewMouseLeftButtonDown += (s, ex) =>
            {
                _IsLeftMouseButtonDown = true;
                _PointDown = ex.GetPosition(_ItemsControl);
                _IsMouseMove = false;
            };
        }

        /// <summary>
        /// True when the attribute name does not contain "Analyse". string.Contains is an ordinal,
        /// case-sensitive match, so a name containing only "analyse" also returns true.
        /// </summary>
        private bool IsNoAnalyse(SmartInfoHelper.SmartInfo e)
        {
            return !e.AttributeName.Contains("Analyse");
        }        
        
    }
}
