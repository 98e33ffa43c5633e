/*
 * Holds a plain set of settable values with no behaviour; Switch starts false and SupportFormat
 * starts as an empty dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Helper
{
    public class CollectData
    {
        public bool Switch { get; set; } = false;
        public Dictionary<string, byte> SupportFormat { get; set; } = new Dictionary<string, byte>();
        public double MinSize { get; set; }
        public double MaxSize { get; set; }
        public int Num { get; set; }
        public int Result { get; set; }
    }


}
