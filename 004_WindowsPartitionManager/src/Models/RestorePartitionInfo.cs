/*
 * Describes how one partition is restored: the target drive letter, the offsets of the source and
 * target partitions, and the target partition type. Each value is a plain get/set over a private
 * field. Nothing here checks that the letter or the offsets are valid.
 */
using System.Runtime.Serialization;


namespace WindowsPartitionManager.Models
{
    public class RestorePartitionInfo
    {



        private string Target_letter_;
        /// <summary>
        /// Held as a plain string, so any text is accepted and nothing checks that it names a
        /// drive.
        /// </summary>
        [DataMember(Name = "target_letter")]
        public string Target_letter
        {
            get
            {
               
                return Target_letter_;
            }
            set
            {
                
                Target_letter_ = value;
            }
        }

        private long Source_part_offset_;
        /// <summary>
        /// Offsets are longs, so positions past 4 GB on large disks fit. Both offsets are zero
        /// until set.
        /// </summary>
        [DataMember(Name = "source_part_offset")]
        public long Source_part_offset
        {
            get
            {
                
                return Source_part_offset_;
            }
            set
            {
                
                Source_part_offset_ = value;
            }
        }

        private long Target_part_offset_;
        [DataMember(Name = "target_part_offset")]
        public long Target_part_offset
        {
            get
            {
               
                return Target_part_offset_;
            }
            set
            {
               
                Target_part_offset_ = value;
            }
        }
        private TargetPartType Target_part_type_;
        /// <summary>
        /// Until assigned, it holds the default value of TargetPartType.
        /// </summary>
        [DataMember(Name = "target_part_type")]
        public TargetPartType Target_part_type
        {
            get
            {
                
                return Target_part_type_;
            }
            set
            {
               
                Target_part_type_ = value;
            }
        }



    }
}
