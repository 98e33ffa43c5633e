/*
 * Settable container for one speed reading: an integer Sata_value, a text String, and two long
 * counts.
 */
using System;

namespace WindowsPartitionManager.Models
{
    public class InterfaceSpeedValue
    {
        public int Sata_value
        {
            get;
            set;
        }

        public string String
        {
            get;
            set;
        }

        /// <summary>
        /// Units_per_second and Bits_per_unit are stored separately as long; nothing here combines
        /// them or checks for zero.
        /// </summary>
        public long Units_per_second
        {
            get;
            set;
        }

        public long Bits_per_unit
        {
            get;
            set;
        }
    }
}
