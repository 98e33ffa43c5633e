/*
 * Carries a version as both a String and an integer Value, kept independently with no validation.
 */
using System;

namespace WindowsPartitionManager.Models
{
    public class SataVersionInfo
    {
        public string String
        {
            get;
            set;
        }

        public int Value
        {
            get;
            set;
        }
    }
}
