using TS.Base;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The licence checks in front of the partition manager's protected steps (unlocking disks,
    /// the hidden test mode): each passes only for a registered copy and logs what asked.
    /// </summary>
    public static class PermissionVerify
    {
        public static bool WnL3oTqUN7WQAUU8qG(int level, string reason)
        {
            return Verify(level, reason);
        }

        public static bool KSn2puqcYydXMzw1nB(int level, string reason)
        {
            return Verify(level, reason);
        }

        public static bool ui48XuqRq6spbjJpDU(string reason)
        {
            return Verify(0, reason);
        }

        public static bool BpQVtCqCKtnSIhfciY(int level, string reason)
        {
            return Verify(level, reason);
        }

        private static bool Verify(int level, string reason)
        {
            bool registered = RegisterHelper.IsRegisterSuccessed();
            Log.LogInfo(string.Concat(reason, " level ", level, " registered ", registered), nameof(PermissionVerify));
            return registered;
        }
    }
}
