/*
 * Carries a device number, an image path and five integer codes for boot, partition, target, file
 * system and cluster size. No member has a JsonProperty attribute, so Newtonsoft.Json would key
 * each value by its C# property name, for example Device_num or Patition_type.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.NamePipBaseModels
{
    public class RufuToDiskBurnISOMsgSendInfo
    {

        private int _Device_num;
        /// <summary>
        /// 要处理的设备号
        /// </summary>
        public int Device_num { get { return _Device_num; } set { _Device_num = value; } }

        private string _Image_path;
        public string Image_path { get { return _Image_path; } set { _Image_path = value; } }

        /// <summary>
        /// 启动类型
        /// </summary>
        private int _Boot_type;
        public int Boot_type { get { return _Boot_type; } set { _Boot_type = value; } }

        private int _Patition_type;
        public int Patition_type { get { return _Patition_type; } set { _Patition_type = value; } }

        private int _Target_type;
        public int Target_type { get { return _Target_type; } set { _Target_type = value; } }

        private int _Fs_type;
        public int Fs_type { get { return _Fs_type; } set { _Fs_type = value; } }

        /// <summary>
        /// The constructor sets nothing, so every field starts at 0 or null until a caller assigns
        /// it.
        /// </summary>
        private int _Cluster_size;
        public int Cluster_size { get { return _Cluster_size; } set { _Cluster_size = value; } }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RufuToDiskBurnISOMsgSendInfo()
        {
        }
    }
}
