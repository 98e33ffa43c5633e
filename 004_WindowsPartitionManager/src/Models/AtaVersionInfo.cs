/*
 * Holds a version as a text String plus two integer fields, Major_value and Minor_value, with no
 * checks linking them.
 */
using System;

namespace WindowsPartitionManager.Models
{
    public class AtaVersionInfo
    {
        public string String
        {
            get;
            set;
        }

        public int Major_value
        {
            get;
            set;
        }

        public int Minor_value
        {
            get;
            set;
        }
    }
}
