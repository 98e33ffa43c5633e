/*
 * Response envelope and user record shapes: ApiResponse<T> carries a status code, a message and a
 * payload of any type, while UserEmail, UserInfo and UserInfoEx form an inheritance chain where
 * each level adds fields to the one below.
 */
using ProtoBuf;
using System.Runtime.Serialization;

namespace WindowsPartitionManager.Helper
{
    public class ApiResponse<T>
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }

    [ProtoContract]
    public class UserEmail
    {
        [DataMember(Name = "user_email")]
        public string User_email { get; set; }
    }

    [ProtoContract]
    public class UserInfo : UserEmail
    {
        [DataMember(Name = "expire_time")]
        public string Expire_time { get; set; }
    }

    [ProtoContract]
    public class UserInfoEx : UserInfo
    {
        [DataMember(Name = "traffic_mb")]
        public double Traffic_mb { get; set; }

        [DataMember(Name = "update_last_used")]
        public bool Update_last_used { get; set; }
    }
}
