/*
 * Describes one format entry in a backup pipe message: a format string, a count and a size, each a
 * bare get/set over a private field with no validation. Fmt is null and Count and Size are zero
 * until set.
 */
using System.Runtime.Serialization;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Models
{
    public class FileBackUpPipeFormatInfo
    {
        private string Fmt_;
        [DataMember(Name = "fmt")]
        public string Fmt
        {
            get
            {
               
                return Fmt_;
            }
            set
            {
               
                Fmt_ = value;
            }
        }
        private int Count_;
        [DataMember(Name ="count")]
        public int Count
        {
            get
            {
                
                return Count_;
            }
            set
            {
                
                Count_ = value;
            }
        }
        private long Size_;
        /// <summary>
        /// Size is a long while Count is an int, so sizes past about 2.1 billion fit here but
        /// counts of that size would not.
        /// </summary>
        [DataMember(Name = "size")]
        public long Size
        {
            get
            {
                
                return Size_;
            }
            set
            {
                
                Size_ = value;
            }
        }



    }
}
