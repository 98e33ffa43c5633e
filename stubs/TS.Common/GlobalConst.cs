// Stand-in for the outside library TS.Common: its shared disk constants.
namespace TS.Common
{
    public static class GlobalConst
    {
        /// <summary>
        /// The largest disk an MBR table can address: 2^32 sectors of 512 bytes.
        /// </summary>
        public const long MAX_MBR_DISK_SIZE_2TB = 2199023255552L;
    }
}
