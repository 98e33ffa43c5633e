using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Envelope of a reply from the native repair engine; T is the payload type, chosen by the
    /// caller to match the command.
    /// </summary>
    public class BaseLibCommunicationInfo<T>
    {
        [DataMember(Name = "module_id")]
        public ModuleIdType Module_id { get; set; }

        [DataMember(Name = "request_cmd")]
        public Int32 Request_cmd { get; set; }

        [DataMember(Name = "status")]
        public StatusType Status { get; set; }

        [DataMember(Name = "error_code")]
        public ErrorCode Error_code { get; set; }

        [DataMember(Name = "data_type")]
        public Int32 Data_type { get; set; }

        /// <summary>
        /// Int32 here, while the send side uses Int64, so a size above Int32.MaxValue can only be
        /// expressed outbound.
        /// </summary>
        [DataMember(Name = "data_size")]
        public Int32 Data_size { get; set; }

        [DataMember(Name = "data")]
        public T Data { get; set; }

        /// <summary>
        /// How receiving the reply went on this side; never sent.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public ProtocolState LibReceiveState { get; set; }
    }

    /// <summary>
    /// Envelope of a request to the native repair engine; Request_cmd and Module_id identify the
    /// command like in the reply types.
    /// </summary>
    public class BaseLibCommunicationSendInfo<T>
    {
        [DataMember(Name = "request_cmd")]
        public Int32 Request_cmd { get; set; }

        [DataMember(Name = "control_cmd")]
        public ControlCmdType Control_cmd { get; set; }

        [DataMember(Name = "module_id")]
        public ModuleIdType Module_id { get; set; }

        /// <summary>
        /// The module that sends the request.
        /// </summary>
        [DataMember(Name = "caller_module")]
        public ModuleIdType CallerModule { get; set; }

        /// <summary>
        /// The request continues a step already started.
        /// </summary>
        [DataMember(Name = "next_step")]
        public bool NextStep { get; set; }

        /// <summary>
        /// Carried separately from Data, so the two should be kept consistent when building a
        /// request.
        /// </summary>
        [DataMember(Name = "has_data")]
        public bool Has_data { get; set; }

        [DataMember(Name = "data_size")]
        public Int64 Data_size { get; set; }

        [DataMember(Name = "data")]
        public T Data { get; set; }

        /// <summary>
        /// How the clone page sends a request: whether it is logged, between which ends, for
        /// which operation, how long it may run (ms) and a note for the log.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public bool IsLog { get; set; }

        [IgnoreDataMember]
        [JsonIgnore]
        public int MsgFrom { get; set; }

        [IgnoreDataMember]
        [JsonIgnore]
        public int MsgSendTo { get; set; }

        [IgnoreDataMember]
        [JsonIgnore]
        public LibOperType OperType { get; set; }

        [IgnoreDataMember]
        [JsonIgnore]
        public int TimeOut { get; set; }

        [IgnoreDataMember]
        [JsonIgnore]
        public string StringParam { get; set; }

        /// <summary>
        /// The request as the base library receives it.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public string Json => JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Reply envelope without payload, for replies where only the status and error code matter.
    /// </summary>
    public class BaseLibCommunicationReceiveInfo
    {
        [DataMember(Name = "module_id")]
        public ModuleIdType Module_id { get; set; }

        [DataMember(Name = "request_cmd")]
        public Int32 Request_cmd { get; set; }

        [DataMember(Name = "error_code")]
        public ErrorCode Error_code { get; set; }

        [DataMember(Name = "status")]
        public StatusType Status { get; set; }

        /// <summary>
        /// How the call ended on this side or in the base library.
        /// </summary>
        [DataMember(Name = "exit_code")]
        public ExitCodeDefine ExitCode { get; set; }

        /// <summary>
        /// The text of an exception the call ran into here; never sent.
        /// </summary>
        [IgnoreDataMember]
        public string ExceptionMessage { get; set; }
    }

    public class PartitionRepairTargetSendInfo
    {
        [DataMember(Name = "disk_number")]
        public Int32 Disk_number { get; set; }

        /// <summary>
        /// Several partitions of one disk can be sent in a single request.
        /// </summary>
        [DataMember(Name = "partition_numbers")]
        public List<Int32> Partition_numbers { get; set; }
    }

    public class PartitionRepairProgressInfo
    {
        [DataMember(Name = "percentage")]
        public Int32 Percentage { get; set; }

        [DataMember(Name = "stage")]
        public String Stage { get; set; }

        /// <summary>
        /// The part of the repair done, from 0 to 1.
        /// </summary>
        [DataMember(Name = "progress")]
        public double Progress { get; set; }

        /// <summary>
        /// How long the repair may take, in milliseconds.
        /// </summary>
        [DataMember(Name = "timeout")]
        public int TimeOut { get; set; }
    }
}
