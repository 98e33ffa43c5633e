using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    public static class ISOPathExtensions
    {
        /// <summary>
        /// The command with the images' paths replaced by the new path; unchanged without one.
        /// </summary>
        public static string PENewReplacePath(this string command, string newPath, IEnumerable<ISOInfo> isoInfos)
        {
            if (string.IsNullOrEmpty(newPath) || isoInfos == null)
            {
                return command;
            }
            foreach (ISOInfo iso in isoInfos)
            {
                if (!string.IsNullOrEmpty(iso.ISOPath))
                {
                    command = command.Replace(iso.ISOPath, newPath);
                }
            }
            return command;
        }
    }
}
