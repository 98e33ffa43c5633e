using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The button the user chose in a message box.
    /// </summary>
    public class MsgBoxReturnInfo
    {
        public MsgType MsgType { get; set; }
    }
}
