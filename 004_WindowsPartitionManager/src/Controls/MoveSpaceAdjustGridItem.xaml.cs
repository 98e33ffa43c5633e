using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager;
using WindowsPartitionManager.Controls;
using Point = System.Windows.Point;
using Thickness = System.Windows.Thickness;

namespace WindowsPartitionManager.Controls
{
    public partial class MoveSpaceAdjustGridItem : RadioButton
    {
        #region 内部计算变量
        
        /// <summary>
        /// The saved values start at -1, outside any real width, size or offset, so the first
        /// comparison with a current value always shows a change.
        /// </summary>
        double m_OldWidth = -1;
        double m_OldMinWidth = -1;
        double m_OldMaxWidth = -1;
        double m_OldMinSize = -1;
        double m_OldTotalSize = -1;
        long m_OldStartOffset = -1;
        bool m_OldIsCanExtend = false;

        #endregion

        #region 内部计算属性

        public double ItemWidth { get; set; }
        public double ItemMinWidth { get; set; }
        public double ItemMaxWidth { get; set; }
        /// <summary>
        /// 分配区域最低限制，对应SubPartition.FreeLowerLimitSize
        /// </summary>
        public double ItemMinSize { get; set; }
        public double ItemTotalSize { get; set; }
        public long ItemStartOffset { get; set; }
        /// <summary>
        /// Starts as true, so a new item may grow unless a caller turns it off.
        /// </summary>
        public bool IsCanExtend { get; set; } = true;

        #endregion

        /// <summary>
        /// Index of the block before this one in its grid (-1 for the first).
        /// </summary>
        public int PreviousIndex { get; set; }

        /// <summary>
        /// The size the block's width stands for now, and the range it may be set to.
        /// </summary>
        public double Volume { get; set; }
        public double VolumeMin { get; set; }
        public double VolumeMax { get; set; }

        public MoveSpaceAdjustGridItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Converts the block's width and width limits to sizes by the grid's size per pixel.
        /// </summary>
        public void RefreshSize()
        {
            if (!(Parent is MoveSpaceAdjustGrid grid) || grid.ActualTotalWidth <= 0)
            {
                return;
            }
            double sizePerWidth = grid.ActualTotalSize / grid.ActualTotalWidth;
            Volume = ActualWidth * sizePerWidth;
            VolumeMin = ItemMinSize;
            VolumeMax = ItemMaxWidth * sizePerWidth;
        }
    }
}
