/*
 * Orders entries so that directories come before files, and within each group by ascending Size;
 * equal sizes compare as 0.
 */
using System.Collections.Generic;

namespace WindowsPartitionManager.Dialogs
{
    public class FileFolderComparer : IComparer<FileOrFolderInfo>
    {
        public int Compare(FileOrFolderInfo x, FileOrFolderInfo y)
        {
            if (x.IsDirectory == true && y.IsDirectory == false)
            {
                return -1;
            }

            if (x.IsDirectory == false && y.IsDirectory == true)
            {
                return 1;
            }

            // Directories built by Obtain_Files keep Size 0, so any two folders compare equal here
            // and only files are really ordered by size.
            if (x.Size > y.Size)
            {
                return 1;
            }

            if (x.Size == y.Size)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
