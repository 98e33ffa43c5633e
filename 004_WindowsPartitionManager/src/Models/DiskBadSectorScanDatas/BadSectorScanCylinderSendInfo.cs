/*
 * Carries the request for a cylinder query. The request holds only the target disk's id, as a
 * string with the DataMember name target_disk_id.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// 坏道检测柱面查询发送数据模型
    /// </summary>
    public class BadSectorScanCylinderSendInfo
    {
        /// <summary>
        /// 目标磁盘ID
        /// </summary>
        private string _target_disk_id;

        /// <summary>
        /// 目标磁盘ID
        /// </summary>
        [DataMember(Name = "target_disk_id")]
        public string Target_disk_id
        {
            // Target_disk_id starts as null, and nothing here checks it, so it stays unset until a
            // caller assigns it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BadSectorScanCylinderSendInfo()
        {
        }
    }
}
