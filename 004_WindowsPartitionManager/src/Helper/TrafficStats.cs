/*
 * Per-user traffic record holding an email, downloaded and total traffic in megabytes, and expiry
 * and last-use times as DateTime.
 */
using ProtoBuf;
using System;
using System.Runtime.Serialization.Json;

namespace WindowsPartitionManager.Helper
{
    public class TrafficStats
    {
        public string User_email { get; set; }
        public double Downloaded_traffic_mb { get; set; }
        public double Total_traffic_mb { get; set; }
        public DateTime Expire_time { get; set; }
        public DateTime Last_used_time { get; set; }
    }
}
