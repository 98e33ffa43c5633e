/*
 * Data classes carry messages between the client and a pipe service, plus one backup-task record
 * for the backup pages. The pipe classes are plain holders whose properties are tagged with
 * snake_case DataMember names: one set for asking the service to preview a backup file, one for
 * restoring chosen files from it, and one each for restore progress and for files that could not
 * be restored. BackupTaskData is an ObservableObject whose properties are mapped to JSON through
 * Newtonsoft attributes, and some members are marked to be ignored. Its setters write straight
 * into backing fields without raising a change notification.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TS.MvvmLight;
using System.Collections.ObjectModel;
using System.Linq;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 管道服务消息传递模型
    /// </summary>

    #region 备份文件预览相关实体类

    /// <summary>
    /// 备份文件预览时，发送参数给服务的模型实体类
    /// </summary>
    public class BackupFileTypePreviewSendInfo
    {
        /// <summary>
        /// The only value sent for a preview: the path of the backup file the service should read.
        /// </summary>
        [DataMember(Name = "backup_file_path")]
        public string Backup_file_path { get; set; }
    }
    /// <summary>
    /// 备份文件预览时，服务返回给客户端的数据模型
    /// </summary>
    public class BackupFileTypePreviewReceiveInfo
    {
        /// <summary>
        /// A version number read from the backup file's header by the service.
        /// </summary>
        [DataMember(Name = "backup_version")]
        public Int32 Backup_version { get; set; }

        /// <summary>
        /// The backup's GUID as a string, kept as the service sends it.
        /// </summary>
        [DataMember(Name = "backup_guid")]
        public string Backup_guid { get; set; }

        /// <summary>
        /// The type and attribute values are enums, so they come through as their numbers.
        /// </summary>
        [DataMember(Name = "backup_type")]
        public BackupType Backup_type { get; set; }

        [DataMember(Name = "backup_attr")]
        public BackUpAttr Backup_attr { get; set; }

        /// <summary>
        /// A raw 64-bit time value from the service, not converted to a DateTime here.
        /// </summary>
        [DataMember(Name = "backup_time")]
        public Int64 Backup_time { get; set; }
    }



    /// <summary>
    /// 文件预览-预览云盘中的文件内容时使用
    /// 单个文件类，从其他模块移过来的，留作备用
    /// </summary>
    public class PreviewFileInfo
    {
        /// <summary>
        /// 文件名
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        [DataMember(Name = "size")]
        public long Size { get; set; }
        /// <summary>
        /// 文件路径
        /// </summary>
        [DataMember(Name = "path")]
        public string Path { get; set; }
        /// <summary>
        /// 文件最后修改时间
        /// </summary>
        [DataMember(Name = "last_modified_time")]
        public long Last_modified_time { get; set; }

        /// <summary>
        /// The full name of the entry as the preview lists it.
        /// </summary>
        [IgnoreDataMember]
        public string FullName { get; set; }

        /// <summary>
        /// Last_modified_time as local time (it is a Windows file time).
        /// </summary>
        [IgnoreDataMember]
        public DateTime ModificationTime
        {
            // DateTime.FromFileTime reads the value as 100-nanosecond ticks since the file-time
            // epoch in UTC and returns local time. A value of 0 gives the epoch itself, and a
            // negative value throws ArgumentOutOfRangeException.
            get { return DateTime.FromFileTime(Last_modified_time); }
            // ToFileTime converts back to UTC ticks, so a round trip keeps Last_modified_time in
            // sync. A DateTime before the file-time epoch throws.
            set { Last_modified_time = value.ToFileTime(); }
        }

        /// <summary>
        /// Not serialized and not derived from any received field, so it stays default(DateTime)
        /// unless set directly.
        /// </summary>
        [IgnoreDataMember]
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// Like CreationTime, this is filled only by direct assignment.
        /// </summary>
        [IgnoreDataMember]
        public DateTime AccessTime { get; set; }
    }
    #endregion


    #region 备份文件还原相关实体类

    /// <summary>
    /// 文件恢复进度管道消息回传模型
    /// </summary>
    public class FileRestorePipeProgressReceiveInfo
    {
        /// <summary>
        /// The bytes restored so far. It is read together with the total below, so 50 of 200 means
        /// a quarter is done.
        /// </summary>
        [DataMember(Name = "current_restore_size")]
        public long Current_restore_size { get; set; }

        /// <summary>
        /// The full size of the restore, in the same unit as Current_restore_size.
        /// </summary>
        [DataMember(Name = "total_restore_size")]
        public long Total_restore_size { get; set; }
    }

    /// <summary>
    /// 发给管道服务端的 恢复备份文件中的文件，的模型，
    /// </summary>
    public class FileRestorePipeMsgSendInfo
    {
        /// <summary>
        /// 备份文件路径
        /// </summary>
        [DataMember(Name = "backup_file_path")]
        public string Backup_file_path { get; set; }
        /// <summary>
        /// 源路径，在备份文件中的位置
        /// </summary>
        [DataMember(Name = "source_paths")]
        public List<string> Source_paths { get; set; }

        /// <summary>
        /// 目标路径，还原到的位置
        /// </summary>
        [DataMember(Name = "restore_dir")]
        public string Restore_dir { get; set; }
    }

    /// <summary>
    /// 无法还原的文件集合
    /// </summary>
    public class FileRestoreFailedFilePath
    {
        /// <summary>
        /// The number of files the restore tried to write, kept as a long.
        /// </summary>
        [DataMember(Name = "total_files_count")]
        public long Total_files_count { get; set; }

        /// <summary>
        /// The number of those files that failed, next to the total so a partial failure can be
        /// reported as a ratio.
        /// </summary>
        [DataMember(Name = "failed_files_count")]
        public long Failed_files_count { get; set; }

        /// <summary>
        /// This list has no initializer, so it stays null when the message leaves it out.
        /// </summary>
        [DataMember(Name = "failed_file_paths")]
        public List<string> Failed_file_paths { get; set; }
    }
    #endregion
    #region 备份/备份数据管理相关页面使用
    /// <summary>
    /// 备份数据管理界面，用到的备份任务数据模型,界面中只是部分属性
    /// </summary>
    public class BackupTaskData : ObservableObject
    {
        #region private 成员
        /// <summary>
        /// Backing fields for the properties below. Each property passes values straight through
        /// them, with no change notification.
        /// </summary>
        private string m_BackupTask_Guid;
        private Int32 m_BackupTask_Type_ID;
        private int m_Backup_Name_ID;

        /// <summary>
        /// A new task starts unselected.
        /// </summary>
        private bool m_IsSelected = false;
        /// <summary>
        /// A new task starts enabled, which is the state CompleteEnablementCommand returns it to.
        /// </summary>
        private bool m_IsEnabled = true;

        private string m_BackupTask_Name;
        private BackupTaskType m_BackupTask_Type;             //任务类型
        /// <summary>
        /// A new task starts in the waitting state until an execution result is assigned.
        /// </summary>
        private BackupTaskExecuteState m_TaskExecute_State = BackupTaskExecuteState.waitting;


        /// <summary>
        /// The backup source path, stored as a single string.
        /// </summary>
        private string m_BackupResource_Path;       //备份源路径
        /// <summary>
        /// No initializer, so this holds the enum's default value until it is assigned.
        /// </summary>
        private BackupTaskExecuteState m_TaskExecute_CurrentState;
        private string m_BackupResource_CurrentPath;
        /// <summary>
        /// Stays null until a run succeeds. Only a nullable type can tell "never succeeded" apart
        /// from a real time.
        /// </summary>
        private Nullable<DateTime> m_TaskExecute_Success_Time = null;
        /// <summary>
        /// A non-nullable DateTime, so it holds DateTime.MinValue until it is set.
        /// </summary>
        private DateTime m_BackupTask_Create_Time;

        /// <summary>
        /// The three detail objects have no initializers, so each is null until it is assigned or
        /// deserialized.
        /// </summary>
        private BackUpFileTaskInfo m_FileBackUpTaskInfo;
        private BackUpSystemTaskInfo m_BackUpSystemTaskInfo;
        private BackUpDiskOrPartitionTaskInfo m_BackUpDiskOrPartitionTaskInfo;

        ////////2024-3-28新增//////////////
        private ObservableCollection<BackupSuccessDocument> m_BackupSuccessDocuments;



        #endregion


        /// <summary>
        /// 备份任务GUID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupTask_Guid")]
        public string BackupTask_Guid { get => m_BackupTask_Guid; set => m_BackupTask_Guid = value; }


        /// <summary>
        /// 备份任务 类型Id 数据库里保存的备份任务类型ID，目前来说，1备份系统 2备份盘符或分区 3备份文件
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupTask_Type_ID")]

        public Int32 BackupTask_Type_ID { get => m_BackupTask_Type_ID; set => m_BackupTask_Type_ID = value; }

        /// <summary>
        /// 备份任务 名称ID，目前内容会替换备份任务名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Backup_Name_ID")]

        public int Backup_Name_ID { get => m_Backup_Name_ID; set => m_Backup_Name_ID = value; }

        /// <summary>
        /// Selection is UI state only and is left out of JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsSelected { get => m_IsSelected; set => m_IsSelected = value; }
        /// <summary>
        /// Also left out of JSON, so a deserialized task starts enabled because of the field
        /// initializer.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsEnabled { get => m_IsEnabled; set => m_IsEnabled = value; }


        /// <summary>
        /// 任务名
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupTask_Name")]
        public string BackupTask_Name { get => m_BackupTask_Name; set => m_BackupTask_Name = value; }


        /// <summary>
        /// 备份类型，备份文件，目录；盘符或分区（PE中该字段不启用）；系统，整机备份
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupTask_Type")]
        public BackupTaskType BackupTask_Type { get => m_BackupTask_Type; set => m_BackupTask_Type = value; }

        /// <summary>
        /// 任务执行状态，>1成功，成功具体的定义要看任务类型，系统备份就是针对的系统盘或分区，盘符和分区就是指定的那几个，文件备份就只要全部文件都备份成功就算成功</summary>
        [Newtonsoft.Json.JsonProperty("TaskExecute_State")]
        public BackupTaskExecuteState TaskExecute_State { get => m_TaskExecute_State; set => m_TaskExecute_State = value; }



        /// <summary>
        /// 备份资源路径，比如文件备份中选中的文件与目录，
        /// 系统备份中，是系统盘盘符；盘符或分区备份中，是你选中的备份的分区
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupResource_Path")]
        public string BackupResource_Path { get => m_BackupResource_Path; set => m_BackupResource_Path = value; }

        /// <summary>
        /// 任务执行的当前状态 任务执行的当前状态
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TaskExecute_CurrentState")]
        public BackupTaskExecuteState TaskExecute_CurrentState { get => m_TaskExecute_CurrentState; set => m_TaskExecute_CurrentState = value; }

        /// <summary>
        /// 备份源路径的当前子路径，例如当前备份profile目录，则改属性会在备份这个目录时被赋值为目录路径
        /// 后续进度回调更新界面时，在这里显示
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupResource_CurrentPath")]
        public string BackupResource_CurrentPath {
            // The getter and setter are plain pass-throughs, with no notification when the path
            // changes.
            get => m_BackupResource_CurrentPath;
            set
            {
                // Stores the value with no validation, so null is accepted.
                m_BackupResource_CurrentPath = value;
            }
        }


        /// <summary>
        /// Written to JSON as null when the task has never succeeded.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TaskExecute_Success_Time")]
        public Nullable<DateTime> TaskExecute_Success_Time { get => m_TaskExecute_Success_Time; set => m_TaskExecute_Success_Time = value; }

        /// <summary>
        /// When reached through the second constructor, this holds the time the image was made.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupTask_Create_Time")]

        public DateTime BackupTask_Create_Time { get => m_BackupTask_Create_Time; set => m_BackupTask_Create_Time = value; }


        /// <summary>
        /// One JSON property per detail object, serialized as a nested object, or as null when
        /// unset.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("FileBackUpTaskInfo")]

        public BackUpFileTaskInfo FileBackUpTaskInfo { get => m_FileBackUpTaskInfo; set => m_FileBackUpTaskInfo = value; }

        /// <summary>
        /// Set only by assignment or deserialization, and never in a constructor.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackUpSystemTaskInfo")]

        public BackUpSystemTaskInfo BackUpSystemTaskInfo { get => m_BackUpSystemTaskInfo; set => m_BackUpSystemTaskInfo = value; }

        /// <summary>
        /// Same rule as the two detail objects above.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackUpDiskOrPartitionTaskInfo")]

        public BackUpDiskOrPartitionTaskInfo BackUpDiskOrPartitionTaskInfo { get => m_BackUpDiskOrPartitionTaskInfo; set => m_BackUpDiskOrPartitionTaskInfo = value; }

        ////////2024-3-28新增//////////////
        [Newtonsoft.Json.JsonProperty("BackupSuccessDocuments")]
        public ObservableCollection<BackupSuccessDocument> BackupSuccessDocuments { get => m_BackupSuccessDocuments; set => m_BackupSuccessDocuments = value; }

        /// <summary>
        /// The parameterless constructor runs on every path, either directly or through this() from
        /// the other constructor. This ensures the command and the document collection always
        /// exist.
        /// </summary>
        public BackupTaskData()
        {
            // The lambda captures this instance, so running the command re-enables this record
            // only.
            CompleteEnablementCommand = new TS.MvvmLight.Command.DelegateCommand(() => IsEnabled = true);
            // Starts empty so callers can add documents without a null check. A value deserialized
            // from JSON or assigned later replaces it.
            BackupSuccessDocuments = new ObservableCollection<BackupSuccessDocument>();
        }

        /// <summary>
        /// A task record of the backup log: the image at backupFile_Path, made at create_Time, logged
        /// at reset_Time.
        /// </summary>
        public BackupTaskData(string backupTask_Guid, BackupTaskType backupTask_Type, string backupTask_Name, string backupFile_Path, long backupFile_Size, DateTime create_Time, DateTime reset_Time, List<BackupTaskDataDetail> backupTaskDataDetails)
            : this()
        {
            // Runs after this() has already built the command and the empty collection.
            BackupTask_Guid = backupTask_Guid;
            BackupTask_Type = backupTask_Type;
            BackupTask_Name = backupTask_Name;
            // BackupFile_Path and BackupFile_Size use auto-properties rather than the
            // backing-field pattern.
            BackupFile_Path = backupFile_Path;
            BackupFile_Size = backupFile_Size;
            // create_Time becomes the task's creation time, while reset_Time goes to ResetTime.
            BackupTask_Create_Time = create_Time;
            ResetTime = reset_Time;
            // This replaces the default empty list with the caller's list as-is, so passing null
            // leaves the property null.
            BackupTaskDataDetails = backupTaskDataDetails;
        }

        /// <summary>
        /// The path of the backup image file this record describes.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupFile_Path")]
        public string BackupFile_Path { get; set; }

        /// <summary>
        /// The image size as a long, in whatever unit the caller passed to the constructor.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupFile_Size")]
        public long BackupFile_Size { get; set; }

        /// <summary>
        /// The initializer gives an empty list by default, but the second constructor overwrites
        /// it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupTaskDataDetails")]
        public List<BackupTaskDataDetail> BackupTaskDataDetails { get; set; } = new List<BackupTaskDataDetail>();

        /// <summary>
        /// No initializer, so this is the enum's default value unless assigned.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupExtentType")]
        public BackupExtentType BackupExtentType { get; set; }

        /// <summary>
        /// Whether the task runs by itself on its cycle.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("AutomateState")]
        public bool AutomateState { get; set; }

        /// <summary>
        /// The cycle as shown: App.GetLanguage(18530) until the task is configured.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupCycle")]
        public string BackupCycle { get; set; }

        /// <summary>
        /// According to the constructor's doc, this is when the record was logged.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResetTime")]
        public DateTime ResetTime { get; set; }

        /// <summary>
        /// Kept out of JSON, so it is lost on a round trip and must be reattached after loading.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Configs.OneStepBackupConfig RawConfig { get; set; }

        /// <summary>
        /// Enables the task.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public System.Windows.Input.ICommand CompleteEnablementCommand { get; }

        /// <summary>
        /// The folder the task's last backup was written to.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BackupFolder")]
        public string BackupFolder { get; set; }

        /// <summary>
        /// The groups of the backup log that hold records of this task.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public IEnumerable<BackupTaskOperateDocuments> OperateDocument => Managers.BackUpLogManager.Instance.BackupLogs.Where(e => e.BackupTaskDatas.Any(t => t.BackupTask_Guid == BackupTask_Guid));
    }
    #endregion
}
