/*
 * Pairs a scanned Volume with a health flag and can be serialised either by protobuf-net, as
 * members 1 and 2, or by the data contract names vol_info and is_healthy.
 */
using WindowsPartitionManager.Models;
using System.Runtime.Serialization;
using ProtoBuf;

namespace WindowsPartitionManager.Helper
{
    [ProtoContract]
    public class RecoveryVolume
    {
        Volume _vol_info;
        bool _is_healthy;

        [DataMember(Name ="vol_info")]
        [ProtoMember(1)]
        public Volume vol_info
        {
            get
            {
                return _vol_info;
            }

            set
            {
                _vol_info = value;
            }
        }

        /// <summary>
        /// The wire names come from the attributes, not from the property name Is_Helath.
        /// </summary>
        [ProtoMember(2)]
        [DataMember(Name ="is_healthy")]
        public bool Is_Helath
        {
            get
            {
                return _is_healthy;
            }

            set
            {
                _is_healthy = value;
            }
        }
    }
}
