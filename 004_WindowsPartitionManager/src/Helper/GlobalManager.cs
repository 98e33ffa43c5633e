using System;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Program-wide messages that every loaded page listens to.
    /// </summary>
    public static class GlobalManager
    {
        public static event Action<MsgType> OnPageMessageCast;

        public static event Action<OperateType> OnOperateMessageCast;

        /// <summary>
        /// Tells every loaded page how an operation stands.
        /// </summary>
        public static void OperateMessageCast(OperateType operateType)
        {
            OnOperateMessageCast?.Invoke(operateType);
        }
    }
}
