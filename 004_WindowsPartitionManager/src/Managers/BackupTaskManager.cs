/*
 * Keeps one in-memory list of backup tasks (data backup, machine backup and boot entry), each
 * holding the success documents recorded for it. The rest of the program adds, finds, updates and
 * removes tasks and documents through this one instance. The singleton constructor seeds one task
 * of each type through AddNewBackupTask, so the task limit and the auto-selection of the first
 * task apply from the start. Removing a data backup task or one of its documents also deletes
 * backup files and folders on disk through DeleteBackupFile. SaveBackupTaskDatasToFile writes the
 * list as JSON to a path fixed in the static constructor, and ReadDataListFromFile accepts either
 * XML or JSON content.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WindowsPartitionManager.Configs;
using WindowsPartitionManager.Models;
using System.Windows;
using System.IO;
using System.Xml.Serialization;
using TS.Common;
using Newtonsoft.Json;

namespace WindowsPartitionManager.Managers
{
/// <summary>
/// 备份数据管理器,管理备份任务
/// </summary>
public partial class BackupTaskManager : TS.MvvmLight.ObservableObject
{
    #region 单例

    /// <summary>
    /// Lazy&lt;T&gt; in its default thread-safe mode builds the instance once, on the first read of
    /// Instance, even if several threads ask at the same time.
    /// </summary>
    private static readonly System.Lazy<BackupTaskManager> _instance = new System.Lazy<BackupTaskManager>(() => new BackupTaskManager());

    /// <summary>
    /// 获取单例实例
    /// </summary>
    public static BackupTaskManager Instance => _instance.Value;

    #region 属性/字段

    /// <summary>
    /// Set once by the static constructor and used only by SaveBackupTaskDatasToFile.
    /// </summary>
    private static readonly string _backDataFilePath;

    /// <summary>
    /// The single task list behind BackupTasks; ReadBackupTaskDatasFromFile may replace it with a
    /// new collection built from the loaded tasks.
    /// </summary>
    private ObservableCollection<BackupTaskData> _backupTasks;
    public ObservableCollection<BackupTaskData> BackupTasks
    {
        get { return _backupTasks; }
        // Assigning here only swaps the field; the only PropertyChanged for this property is
        // raised in AddNewBackupTask.
        set { _backupTasks = value; }
    }

    /// <summary>
    /// Fetched fresh on every read. It is used in log messages and in the prefix test of
    /// EnableAllBackupTask.
    /// </summary>
    private string IsolationID
    {
        get { return (string)PrismOvn9aN088TwfNb5qNC.sSErAtD6fuU(); }
    }

    #endregion

    /// <summary>
    /// Seeds data, machine and boot-entry tasks in that order. The first add lands in an empty
    /// list, so the data backup task becomes the selected one.
    /// </summary>
    private BackupTaskManager()
    {
        #region 添加初始的备份任务
        _backupTasks = new ObservableCollection<BackupTaskData>();
        this.AddNewBackupTask(BackupTaskType.BackupData);

        #region 备份机器方案
        this.AddNewBackupTask(BackupTaskType.BackupMachine);
        #endregion
        
        this.AddNewBackupTask(BackupTaskType.AddWindowsBootEntry);
        #endregion
    }

    #endregion

    /// <summary>
    /// 添加新方案
    /// </summary>
    /// <param name="backupTaskType"></param>
    /// <returns>方案唯一标识</returns>
    public string AddNewBackupTask(BackupTaskType backupTaskType)
    {
        #region 检查是否有添加备份任务的权限
        // 检查当前备份任务数量是否已达到上限
        if (this._backupTasks.Count >= BackupTaskLimit.GetInstance().GetMaxTaskCount())
        {
            // The language entry's "#num#" placeholder is replaced by the current limit, so with a
            // limit of 3 the message shows 3.
            ChineseMessageBox.Show(string.Format(App.GetLanguage(22950,"#num#", BackupTaskLimit.GetInstance().GetMaxTaskCount())), App.GetLanguage(15134), MessageBoxButton.OK, MessageBoxImage.Warning);
            FeedBackInfo.AddInfo($"BackupTaskManager.AddNewBackupTask:{App.GetLanguage(22950, "#num#", BackupTaskLimit.GetInstance().GetMaxTaskCount())}");
            // An empty string tells the caller that no task was added; a real result is always a
            // GUID string.
            return string.Empty;
        }

        #endregion

        // A new task starts unselected, with AutomateState left at its default and BackupCycle set
        // to language text 18530. RemoveNotConfigureBackupTask treats that pair as not yet
        // configured.
        BackupTaskData taskData = new BackupTaskData
        {
            IsSelected = false,
            BackupTask_Type = backupTaskType,
            Backup_Name_ID = this.GetBackupTaskNameID(backupTaskType),
            BackupCycle = App.GetLanguage(18530),
            ResetTime = DateTime.Now,
            BackupTask_Guid = Guid.NewGuid().ToString()
        };

        this._backupTasks.Add(taskData);
        // The collection raises its own CollectionChanged; this extra notice is for bindings on
        // the BackupTasks property itself.
        this.RaisePropertyChanged(nameof(this.BackupTasks));

        // 如果方案列表中只有这一个任务，就把这个任务设置为选中状态
        if (this._backupTasks.Count == 1)
        {
            // Only a task added to an empty list gets selected. A selected task is skipped by
            // RemoveBackupTask and UpdateBackupTaskData, which both filter on IsSelected == false.
            this._backupTasks.First().IsSelected = true;
        }

        return taskData.BackupTask_Guid;
    }

    /// <summary>
    /// 添加备份成功的文档
    /// </summary>
    /// <param name="backuptask_guid">任务的唯一标识</param>
    /// <param name="file_path">任务产生的文件名</param>
    /// <param name="document_guid">备份产生的文档guid,为空是自动生成的唯一guid</param>
    /// <returns>任务成功的唯一标识</returns>
    public string AddBackupSuccessDocument(string backuptask_guid, string file_path, string document_guid = "")
    {
        // Logs and returns null when no task has this GUID, which leads to the else branch below.
        BackupTaskData temp = this.GetBackupTaskDataIsID(backuptask_guid);
        if (temp != null)
        {
            // The task exists here, so this yields its own BackupTask_Type; the BackupData
            // fallback of GetIsSelectedBackupTaskType cannot apply.
            var backupType = this.GetIsSelectedBackupTaskType(backuptask_guid);
            string backup_task_uuid = Guid.NewGuid().ToString();

            // The document ID is the caller's document_guid when one is given; for null or empty
            // it is the freshly generated GUID.
            BackupSuccessDocument backupDoc = new BackupSuccessDocument
            {
                Backup_Guid= string.IsNullOrEmpty(document_guid) ? backup_task_uuid : document_guid,
                BackupTask_Guid=backuptask_guid,
                Backup_Success_Time =DateTime.Now,
                BackupFile_Path=file_path,
                State=BackupTaskExecuteState.HaveSuccessfulBackup
            };

            // Read before the switch so that data and machine backups can swap their single
            // previous record for the new one.
            var oldValue = temp.BackupSuccessDocuments.FirstOrDefault();
            switch (backupType)
            {
                // Data and machine backups keep at most one document. The old one is removed, and
                // DeleteBackupFile runs with the task GUID, so files are matched by the task GUID
                // prefix and the task's folder.
                case BackupTaskType.BackupData:
                case BackupTaskType.BackupMachine:
                    {
                        // 有旧的记录就删除,只保留最新的备份记录
                        if (oldValue != null)
                        {
                            temp.BackupSuccessDocuments.Remove(oldValue);
                            // UI变动了，删除物理文件		
                            this.DeleteBackupFile(temp.BackupTask_Guid);
                        }
                        temp.BackupSuccessDocuments.Add(backupDoc);
                        break;
                    }
                // Boot-entry tasks, and any other type, keep every document, so their list grows
                // with each success.
                default: temp.BackupSuccessDocuments.Add(backupDoc); break;
            }
            return backupDoc.Backup_Guid;
        }
        else
        {
            // Unknown task GUID: nothing is added, and the empty-string return matches
            // AddNewBackupTask's failure signal.
            string isolationID = this.IsolationID;
            FeedBackInfo.AddInfo(nameof(BackupTaskManager) + nameof(this.AddBackupSuccessDocument) + $"没有找到该备份任务，不能添加备份成功文档.backuptask_guid:{backuptask_guid},isolationID:{isolationID}");
            return string.Empty;
        }
    }

    /// <summary>
    /// 使能所有的备份任务
    /// </summary>
    public void EnableAllBackupTask()
    {
        string isolationID = this.IsolationID;
        // nameof returns the bare names, so the test is whether the ID starts with "TSApp"; when
        // it does, nothing is enabled.
        if (!isolationID.StartsWith(nameof(TS) + nameof(App)))
        {
            // Picks machine backups that are not automated and whose cycle equals language text
            // 26092, plus data backups that are already automated.
            var tasks = this._backupTasks.Where(e => (e.BackupTask_Type==BackupTaskType.BackupMachine&&e.AutomateState==false&& e.BackupCycle==App.GetLanguage(26092))||(e.BackupTask_Type==BackupTaskType.BackupData&&e.AutomateState==true));
            if (tasks != null)
            {
                foreach (var item in tasks)
                {
                    // Each match runs its own enablement command with a null parameter, in list
                    // order.
                    item.CompleteEnablementCommand.Execute(null);
                }
            }
        }
    }

    /// <summary>
    /// 清除所有未配置的备份任务
    /// </summary>
    public void RemoveNotConfigureBackupTask()
    {
        //未配置的任务
        var notConfigureTask = this._backupTasks.Where(e => e.AutomateState == false && e.BackupCycle == App.GetLanguage(18530)).ToList();
        // ToList above snapshots the matches first; removing from the ObservableCollection while
        // enumerating a live Where would throw InvalidOperationException.
        if (notConfigureTask != null)
        {
            foreach (var item in notConfigureTask)
            {

                _ = this._backupTasks.Remove(item);
                // Only data backup tasks have files cleaned up; machine and boot-entry tasks are
                // just dropped from the list.
                if (item.BackupTask_Type == BackupTaskType.BackupData)
                {
                    // 删除备份文件
                    this.DeleteBackupFile(item.BackupTask_Guid);
                }
            }
        }
    }

    /// <summary>
    /// 根据备份任务唯一标识删除备份任务
    /// </summary>
    /// <param name="backuptask_guid">备份任务对应的唯一标识</param>
    public void RemoveBackupTask(string backuptask_guid)
    {
        // A null or empty GUID is only logged; nothing is removed.
        if (!string.IsNullOrEmpty(backuptask_guid))
        {
            var tasks = this._backupTasks;
            // The IsSelected == false filter means the selected task can never be removed here,
            // even when the GUID matches. That case falls into the log branch.
            var backupTask = tasks.Where(e => e.BackupTask_Guid == backuptask_guid && e.IsSelected == false).FirstOrDefault();
            if (backupTask != null)
            {
                _ = this._backupTasks.Remove(backupTask);
                if (backupTask.BackupTask_Type == BackupTaskType.BackupData)
                {
                    // Files go first, then the one-step backup list is pruned, but only when
                    // GetOneStepBackupFolder returns a non-empty path.
                    this.DeleteBackupFile(backuptask_guid);

                    //删除OneStepBackup中不存在的方案（Livecd的）。
                    if (!string.IsNullOrEmpty(WindowsPartitionManager.Models.BackupData.GetOneStepBackupFolder()))
                    {
                        WindowsPartitionManager.Models.BackupData.GetInstance().DeleteOneStepBackupTask();
                    }
                }
            }
            else
            {
                string isolationID = this.IsolationID;
                FeedBackInfo.AddInfo(nameof(BackupTaskManager) + "." + nameof(this.RemoveBackupTask) + $"没有找到id为{backuptask_guid}的备份任务，不能删除,isolationID:{isolationID}");
            }
        }
        else
        {
            string isolationID = this.IsolationID;
            FeedBackInfo.AddInfo(nameof(BackupTaskManager) + "." + nameof(this.RemoveBackupTask) + $"backuptask_guid为空,删除备份任务失败!isolationID:{isolationID}");
        }

    }

    /// <summary>
    /// 根据备份成功的guid删除备份成功的文档
    /// </summary>
    /// <param name="backup_success_guid">备份的guid</param>
    public void RemoveBackupSuccessDocument(string backup_success_guid)
    {
        // Finds the tasks that own a document with this ID; the loop below handles only the first
        // one.
        var temp = this._backupTasks.Where(e => e.BackupSuccessDocuments.Any(x => x.Backup_Guid == backup_success_guid));
        if (temp != null)
        {
            BackupTaskData backupTask = null;
            foreach (var item in temp)//理论上只有一个
            {
                backupTask = item;
                // Copied to a list so the removals do not change the collection being enumerated.
                var backupDoc = item.BackupSuccessDocuments.Where(x => x.Backup_Guid == backup_success_guid).ToList();
                foreach (var item1 in backupDoc)
                {
                    item.BackupSuccessDocuments.Remove(item1);
                }
                break;
            }
            if (backupTask != null)
            {
                // Cleanup uses the owning task's GUID with issuccess_guid true. The AutoBackup
                // step then matches the success-file pattern instead of the task prefix, and the
                // folder steps still remove the task GUID folder.
                if (backupTask.BackupTask_Type == BackupTaskType.BackupData)
                {
                    // 删除备份成功的文件
                    this.DeleteBackupFile(backupTask.BackupTask_Guid, true);
                    //删除OneStepBackup中不存在的方案（Livecd的）。
                    if (!string.IsNullOrEmpty(WindowsPartitionManager.Models.BackupData.GetOneStepBackupFolder()))
                    {
                        WindowsPartitionManager.Models.BackupData.GetInstance().DeleteOneStepBackupTask();
                    }
                }
            }
        }
        else
        {
            string isolationID = this.IsolationID;
            FeedBackInfo.AddInfo($"BackupTaskManager.RemoveBackupSuccessDocument.backup_success_guid为空删除备份任务失败!isolationID:{isolationID}");
        }
    }

    /// <summary>
    /// 更新方案状态数据
    /// </summary>
    public void UpdateBackupSuccessDocument(string backup_success_guid, Action<BackupSuccessDocument> updateAction)
    {
        // Scans tasks for a document with this ID; the action runs at most once, on the first
        // match.
        var tasks = this._backupTasks.Where(backupTask => backupTask.BackupSuccessDocuments.Any(doc => doc.Backup_Guid == backup_success_guid));
        if (tasks != null)
        {
            foreach (var item in tasks)
            {
                // 找到第一个满足条件的BackupSuccessDocument并停止循环
                BackupSuccessDocument updateSuccessDocument = item.BackupSuccessDocuments.FirstOrDefault(doc => doc.Backup_Guid == backup_success_guid);
                if (updateSuccessDocument != null)
                {
                    // A null action is ignored, so the call then changes nothing.
                    updateAction?.Invoke(updateSuccessDocument);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 根据备份任务的唯一标识更新备份任务数据
    /// </summary>
    /// <param name="backuptask_guid"></param>
    public void UpdateBackupTaskData(string backuptask_guid, Action<BackupTaskData> updateAction)
    {
        // The selected task is never passed to the action; any other task with this GUID is, each
        // one once.
        this._backupTasks.Where(e => e.BackupTask_Guid == backuptask_guid && e.IsSelected == false)
            .ToList()
            .ForEach(e => updateAction?.Invoke(e));
    }

    /// <summary>
    /// 更新备份任务名字
    /// </summary>
    /// <param name="backuptask_guid"></param>
    /// <param name="backupTaskType"></param>
    public void UpdateBackupTaskName(string backuptask_guid, BackupTaskType backupTaskType)
    {
        // The name ID comes from the type passed in, not from the task's own BackupTask_Type, and
        // selection is not checked here.
        this._backupTasks.Where(e => e.BackupTask_Guid == backuptask_guid)
            .ToList()
            .ForEach(e => { e.Backup_Name_ID = this.GetBackupTaskNameID(backupTaskType); });
    }

    /// <summary>
    /// 设置第一个备份任务默认为选择状态
    /// </summary>
    /// <returns></returns>
    public string SetFirstBackTaksIsSelect()
    {
        string result = string.Empty;
        var tasks = this._backupTasks;
        // Acts only when exactly one task exists; with zero or several tasks it changes nothing
        // and returns an empty string.
        if (tasks.Count == 1)
        {
            this._backupTasks.First().IsSelected = true;
            result = this._backupTasks.First().BackupTask_Guid;
        }
        return result;
    }

    /// <summary>
    /// 判断是否有未配置的备份数据
    /// </summary>
    /// <returns></returns>
    public bool HasNotConfigureBackupTaskData()
    {
        // True as soon as any task is not automated.
        return this._backupTasks.Any(e => e.AutomateState == false);
    }

    /// <summary>
    /// 是否有创建备份任务
    /// </summary>
    public bool HasUserImpartBackupBackupTask()
    {
        // Same test as HasNotConfigureBackupTaskData: any task with AutomateState false.
        return this._backupTasks.Any(temp => temp.AutomateState == false);
    }

    /// <summary>
    /// 获取自主建立的备份任务id
    /// </summary>
    /// <returns></returns>
    public string GetIsUserImpartBackupBackupTypeID()
    {
        // The first non-automated task in list order; an empty string when every task is
        // automated.
        var backupTask = this._backupTasks.Where(temp => temp.AutomateState == false).FirstOrDefault();
        return backupTask == null ? string.Empty : backupTask.BackupTask_Guid;
    }

    /// <summary>
    /// 根据备份任务的成功文档的guid获取文档
    /// </summary>
    /// <param name="backup_guid"></param>
    public BackupSuccessDocument GetBackupSuccessDocument(string backup_guid)
    {
        // Flattens the documents of all tasks and returns the first one with this ID, or null.
        var backupsuccessDocument = this._backupTasks.SelectMany(i => i.BackupSuccessDocuments).Where(i => i.Backup_Guid == backup_guid).FirstOrDefault();
        if (backupsuccessDocument != null)
        {
            return backupsuccessDocument;
        }
        return null;
    }

    /// <summary>
    /// 根据备份任务的唯一标识获取备份任务
    /// </summary>
    /// <param name="backuptask_guid"></param>
    public BackupTaskData GetBackupTaskDataIsID(string backuptask_guid)
    {
        // The loop returns the first match at once; reaching the code after it means no task has
        // this GUID.
        var temps = this._backupTasks.Where(e => e.BackupTask_Guid == backuptask_guid);
        foreach (var item in temps)
        {
            //只有一个FIRST就返回
            return item;
        }
        string isolationID = this.IsolationID;
        FeedBackInfo.AddInfo($"BackupTaskManager.GetBackupTaskDataIsID.没有找到该备份任务！guid:{backuptask_guid},isolationID:{isolationID}");
        return null;
    }

    /// <summary>
    /// 获取类型
    /// </summary>
    /// <param name="backuptask_guid"></param>
    /// <returns></returns>
    public BackupTaskType GetIsSelectedBackupTaskType(string backuptask_guid)
    {
        var backuptask = this._backupTasks.Where(e => e.BackupTask_Guid == backuptask_guid).FirstOrDefault();
        // An unknown GUID yields BackupData, so callers cannot tell a missing task from a data
        // backup task.
        return backuptask == null ? BackupTaskType.BackupData : backuptask.BackupTask_Type;
    }

    /// <summary>
    /// 获取第一个备份任务的GUID
    /// </summary>
    public string GetIsSelectedBackupTaskID()
    {
        // Returns the first selected task in list order, or an empty string if none is selected.
        var backuptask = this._backupTasks.Where(e => e.IsSelected == true).FirstOrDefault();
        return backuptask == null ? string.Empty : backuptask.BackupTask_Guid;
    }

    /// <summary>
    /// 删除备份任务的文件或文件夹(只针对AutoBackup目录)
    /// </summary>
    /// <param name="backuptask_guid"></param>
    /// <param name="issuccess_guid">true表示backuptask_guid是备份成功自动生成的ID，false是任务ID</param>
    public void DeleteBackupFile(string backuptask_guid, bool issuccess_guid = false)
    {
        #region 只删除所有UXTU/AutoBackup目录下的文件。这里是版本升级的旧文件。新版本不会在这个目录生成备份
        // 4.5.1及以前的一键备份是存放在AutoBackup目录，转移目录后打包升级会导致没有AutoBackup目录，访问不存在的目录出现异常，因此加了异常处理
        // 从4.5.2(用户数据目录)开始备份数据存放在配置文件指定的目录（用户数据目录\PELROVIA\Backup\svase10）。
        try 
        { 
            // Any failure in this block, such as the folder not existing, makes GetFiles throw;
            // the catch swallows it and the later steps still run.
            var dirInfo = new DirectoryInfo($"{TSKernelIntPtr.FP0xHINJN70(4)}\\PELROVIA\\AutoBackup");
            if (issuccess_guid == false)
            {
                // 删除任务的所有数据文件。一个任务的所有备份成功的文件都是以"任务guid + '_'"开头
                string prefix = backuptask_guid + '_';
                // Example: task GUID "abc" gives the prefix "abc_", which matches "abc_1.vhd" but
                // not "abcd_1.vhd"; the underscore keeps similar GUIDs apart.
                var files = dirInfo.GetFiles().Where(file => file.Name.StartsWith(prefix));
                foreach (var file in files)
                {
                    File.Delete(file.FullName);
                }
            }
            else
            { 
                // 注意下面/***/.vhd 或者/***/部分是ApplyUtility.CreateOrReplacedVHDX方法的磁盘备份数据存放的目录
                // 这是为了兼容v1.20.154之前版本的备份数据，备份数据统一放在AutoBackup目录
                // 删除指定备份成功文件
                string backup_files = backuptask_guid + "/***/.vhd";
                var files = dirInfo.GetFiles().Where(file => file.Name.StartsWith(backup_files));
                foreach (var file in files)
                {
                    File.Delete(file.FullName);
                }
            }
        }
        catch(Exception)
        {

        }
        #endregion

        #region 只删除所有UXTU/Backup/guid目录下的文件（方式1只删guid目录）。PELROVIA/Backup目录下如果没有备份文件的目录，则删除空目录
        // The trailing backslash is stripped by Substring before the delete call.
        // Directory.GetDirectories counts only subfolders, so files alone do not keep the folder.
        string rootFullName = $"{TSKernelIntPtr.FP0xHINJN70(4)}\\{TSKernelIntPtr.FP0xHINJN70(43)}\\";
        // If there are no subdirectories, delete the empty directory
        // 判断UXTU/Backup目录下如果没有目录存在，直接删除UXTU/Backup目录
        if (Directory.Exists(rootFullName) && Directory.GetDirectories(rootFullName).Length == 0)
        {
            TS.Common.DirectoryNoException.DeleteDirectory(rootFullName.Substring(0, rootFullName.Length - 1));
        }
        // 用户数据
        // userdata_userData is OneStepBackupApp initialization in BackupDataViewModel.CreateOneStepBackupInstance method
        // userdata_userData的值是在BackupDataViewModel.CreateOneStepBackupInstance方法初始化OneStepBackupApp时赋值
        // {userData}\UXTU\Backup\svase10
        if (!string.IsNullOrEmpty(OneStepBackupApp.userdata_userData)) 
        {
            // Removes the folder named after the GUID under the user data path, then the parent
            // once no subfolders remain. The whole step is skipped when userdata_userData is null
            // or empty.
            string userPath = OneStepBackupApp.userdata_userData + "\\";
            // 删除所有UXTU/Backup/guid目录下的所有文件和目录(方式1)
            string userDataPath = userPath + backuptask_guid;
            DirectoryNoException.DeleteDirectory(userDataPath);
            // If there are no subdirectories, delete the empty directory
            // 判断UXTU/Backup目录下如果没有目录存在，直接删除UXTU/Backup目录
            if (Directory.Exists(userPath) && Directory.GetDirectories(userPath).Length == 0)
            {
                DirectoryNoException.DeleteDirectory(userPath.Substring(0, userPath.Length - 1));
            }
        }
        // If there are no directories, delete the empty directory
        // 判断UXTU目录下如果没有目录存在，直接删除UXTU目录
        string userDataPelroviaPath = TSKernelIntPtr.FP0xHINJN70(4) + @"\UXTU\";
        // Last step: the UXTU folder under the same base path is deleted once it has no
        // subfolders.
        if (Directory.Exists(userDataPelroviaPath) && Directory.GetDirectories(userDataPelroviaPath).Length == 0)
        {
            TS.Common.DirectoryNoException.DeleteDirectory(userDataPelroviaPath);
        }
        #endregion
    }

    /// <summary>
    /// 根据备份方案类型获取应该显示的名字id
    /// </summary>
    /// <param name="backupTaskType">方案类型</param>
    /// <returns>显示的名字id</returns>
    public int GetBackupTaskNameID(BackupTaskType backupTaskType)
    {
        // Starts at 0, which is returned for any enum value without a case below.
        int methodID = 0;
        switch (backupTaskType)
        {
            case BackupTaskType.BackupData:
            {
                // Data backup name ID comes from GetBackupDataNameID, which returns 26101.
                methodID = this.GetBackupDataNameID();
                break;
            }
            case BackupTaskType.BackupMachine:
            {
                methodID = 26102;
                break;
            }
            case BackupTaskType.AddWindowsBootEntry:
            {
                methodID = 25166;
                break;
            }
        }
        return methodID;
    }

    /// <summary>
    /// The name id of a data backup task.
    /// </summary>
    private int GetBackupDataNameID()
    {
        // A fixed value; GetBackupTaskNameID returns it for data backup tasks.
        return 26101;
    }

    /// <summary>
    /// 保存备份任务数据到文件
    /// </summary>
    public void SaveBackupTaskDatasToFile()
    {
        var backupDatas = this.BackupTasks;
        string filePath = BackupTaskManager._backDataFilePath;

        if (!string.IsNullOrEmpty(filePath))
        {
            var option = new JsonSerializerSettings { };
            // StringEnumConverter writes enum members by name, not by number; ReadDataListFromFile
            // adds the same converter so the JSON reads back.
            option.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());

            string json = JsonConvert.SerializeObject(backupDatas, option);
            // The whole list is serialized as one JSON array, including each task's success
            // documents.
            FileException.SaveFileNoException(filePath, json);
        }
        else
        {
            string isolationID = this.IsolationID;
            // Only logs; with no path nothing is written.
            FeedBackInfo.AddInfo($"BackupTaskManager.SaveBackupTaskDatasToFile.BackupTaskDataFile.xml文件路径为null,可能文件没有创建！isolationID:{isolationID}");
        }
    }

    /// <summary>
    /// 读取备份任务数据从文件
    /// </summary>
    private List<T> ReadDataListFromFile<T>(string filePath)
    {
        // Starts empty, so a missing or blank file gives an empty list rather than null.
        var dataList = new List<T>();

        string fullPath = Path.GetFullPath(filePath);
        if (File.Exists(fullPath))
        {
            string xmlContent = File.ReadAllText(fullPath);
            if (!string.IsNullOrWhiteSpace(xmlContent))
            {
                // This check chooses between XmlSerializer and Json.NET for the same content, so
                // both formats can be loaded.
                if (ZapXHcAZBTupZSinWkq1.ShyMuH6nSVWM(xmlContent))
                {
                    // The serializer is built for List<T>, the runtime type of dataList, so the
                    // XML must be a serialized list of T.
                    var deserializer = new XmlSerializer(dataList.GetType());
                    using (var stringReader = new StringReader(xmlContent))
                    {
                        dataList = (List<T>)deserializer.Deserialize(stringReader);
                    }
                }
                else
                {
                    var option = new JsonSerializerSettings { };
                    option.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());
                    // Uses the same enum-by-name converter that SaveBackupTaskDatasToFile writes
                    // with.
                    dataList = JsonConvert.DeserializeObject<List<T>>(xmlContent, option);
                }
            }
        }
        else
        {
            string isolationID = this.IsolationID;
            FeedBackInfo.AddInfo($"BackupTaskManager.ReadBackupTaskDatasFromFile{nameof(TS)}{nameof(App)}}}BackupTaskDataFile.xml文件不存在！isolationID:{isolationID}");
        }

        return dataList;
    }

    /// <summary>
    /// 从指定格式的文件中读取备份任务数据。
    /// </summary>
    private void ReadBackupTaskDatasFromFile()
    {
        #region 备份任务数据列表文件。格式：json的序列化文件。
        // The folder is created if missing before the file path under it is built.
        string directory = TSKernelIntPtr.FP0xHINJN70(4) + @"\UXTU";
        if (!Directory.Exists(directory))
        {
            _ = Directory.CreateDirectory(directory);
        }
        var filePath = $@"{directory}\{nameof(TS)}{nameof(App)}}}BackupTaskDataFile";

        var datas = this.ReadDataListFromFile<BackupTaskData>(filePath);

        if (datas.Count > 0)
        {
            //读取自动备份数据
            foreach (var task in datas)
            {
                // Fix the issue where manually added Automate files may not display. Add empty configuration files for backup tasks, which will be assigned manually
                // 修复手动追加转移文件可能不显示问题
                // 给备份任务增加空的配置文件，添加的时候会手动赋值
                task.RawConfig = new OneStepBackupConfig();

                // Documents are rebuilt only when the list was present in the loaded data; a null
                // list is left as it is.
                if (task.BackupSuccessDocuments != null)
                {
                    foreach (var document in task.BackupSuccessDocuments)
                    {
                        // 给备份任务成功增的备份文档对象增加空的配置文件(初始化只需初始化存在的文档。后续备份成功的文档从AddBackupSuccessDocument函数增加)
                        document.RawConfig = new OneStepBackupConfig();
                    }
                }
            }

            // Runs only when at least one task was read; otherwise the three tasks seeded by the
            // constructor stay.
            this._backupTasks = new ObservableCollection<BackupTaskData>(datas);
        }
        else
        {
            string isolationID = this.IsolationID;
            FeedBackInfo.AddInfo($"BackupTaskManager.ReadBackupTaskDatasFromFile.BackupTaskDataFile没有读取到需要迁移备份列表数据！isolationID:{isolationID}");
        }
        #endregion
    }

    /// <summary>
    /// Runs before any static member is used, so the save path is set before Instance can build the
    /// singleton.
    /// </summary>
    static BackupTaskManager()
    {
        _backDataFilePath = TSKernelIntPtr.FP0xHINJN70(4) + @"\UXTU\BackupTaskDataFile.txt";
    }
}
}
