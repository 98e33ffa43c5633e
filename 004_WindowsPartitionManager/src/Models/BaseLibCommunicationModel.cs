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
        /// The control command the reply answers.
        /// </summary>
        [DataMember(Name = "control_cmd")]
        public ControlCmdType Control_cmd { get; set; }

        /// <summary>
        /// What the reply tells a task dialog (not sent): how far the task is, its value (the
        /// percentage), a warning and the engine's text.
        /// </summary>
        [JsonIgnore]
        public ParamEventType ParamEventType { get; set; }

        [JsonIgnore]
        public string ParamValue { get; set; }

        [JsonIgnore]
        public string Warning { get; set; }

        [JsonIgnore]
        public string ParamInfoString { get; set; }

        /// <summary>
        /// How receiving the reply went on this side; never sent.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public ProtocolState LibReceiveState { get; set; }
    }

    /// <summary>
    /// How far the task a reply tells of is.
    /// </summary>
    public enum ParamEventType
    {
        Run,
        Failed,
        Cancel,
        Complete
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
        /// A text the request carries besides its data (the commands a cancelled task had left).
        /// </summary>
        [DataMember(Name = "msg")]
        public string Msg { get; set; }

        /// <summary>
        /// The task runs even when the partition is in use; the key names the request.
        /// </summary>
        [DataMember(Name = "force_work")]
        public bool ForceWork { get; set; }

        [DataMember(Name = "key")]
        public string Key { get; set; }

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

        public BaseLibCommunicationSendInfo()
        {
        }

        /// <summary>
        /// A message carrying the data.
        /// </summary>
        public BaseLibCommunicationSendInfo(T data)
        {
            Data = data;
            Has_data = data != null;
        }

        /// <summary>
        /// Who an in-process message is for, and its named values; neither is sent.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public string Id { get; private set; }

        [IgnoreDataMember]
        [JsonIgnore]
        public Dictionary<string, object> Paras { get; } = new Dictionary<string, object>();

        public BaseLibCommunicationSendInfo<T> AddId(string id)
        {
            Id = id;
            return this;
        }

        public BaseLibCommunicationSendInfo<T> AddPara(string name, object value)
        {
            Paras[name] = value;
            return this;
        }
    }

    /// <summary>
    /// An in-process message that names a partition by its unique id and carries nothing else.
    /// </summary>
    public class BaseLibCommunicationNoInfo : BaseLibCommunicationSendInfo<string>
    {
        public BaseLibCommunicationNoInfo(string uniqueId) : base(uniqueId)
        {
        }
    }

    /// <summary>
    /// The receivers and value names of the task dialogs' in-process messages.
    /// </summary>
    public static class BaseLibCommunicationInfoIdConst
    {
        public const string DialogCallBack = "dialog_callback";
        public const string TaskList = "task_list";
        public const string PartitionManage = "partition_manage";
        public const string IsCheck = "is_check";
        public const string IsTipVmemory = "is_tip_vmemory";
        public const string DiskId = "disk_id";
        public const string CheckPartIds = "check_part_ids";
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

        /// <summary>
        /// The reply as the base library sent it; never sent.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public string ReceiveMessage { get; set; }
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
