// Stand-in for the outside library TS.Common: its helpers for the file trees of a preview.
using System.Collections;

namespace TS.Common
{
    public static class AA
    {
        /// <summary>
        /// Whether a folder of a file tree holds entries: its ChildCount2, or else the number of its
        /// Children, above zero.
        /// </summary>
        public static bool HasDiskChildren2(object folder)
        {
            int? count = folder.GetType().GetProperty("ChildCount2")?.GetValue(folder) as int?;
            ICollection children = folder.GetType().GetProperty("Children")?.GetValue(folder) as ICollection;
            return (count ?? children?.Count ?? 0) > 0;
        }
    }
}
