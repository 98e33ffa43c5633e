/*
 * Maps the JSON key "key" to a string and "result" to a boolean. When "result" is absent on read,
 * Unlock_Result stays false, which looks the same as a failed unlock.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.NamePipBaseModels
{
    /// <summary>
    /// 解锁加密过的硬盘的信息
    /// </summary>
    public class SearchUnLockBitLockerPipeMsgReceiveInfo
    {
        private string _Sreach_Key_Value;
        [JsonProperty("key")]
        public string Sreach_Key_Value { get { return _Sreach_Key_Value; } set { _Sreach_Key_Value = value; } }


        private bool _Unlock_Result;
        [JsonProperty("result")]
        public bool Unlock_Result { get { return _Unlock_Result; } set { _Unlock_Result = value; } }
    }
}
