using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager;
using WindowsPartitionManager.Controls;
using Point = System.Windows.Point;
using Thickness = System.Windows.Thickness;

namespace WindowsPartitionManager.Controls
{
    public class MoveSpaceAdjustGridItem : RadioButton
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

        public MoveSpaceAdjustGridItem()
        {
        }
    }
}
