namespace WindowsPartitionManager.Helper {
    /// <summary>
    /// Each member's number is the event ID that gets reported. Values run from 0 to 435 with no
    /// gaps, so a number must never change or be reused. Add new events after 435 with the next
    /// number.
    /// </summary>
    public enum GAction {
        /// <summary>
        /// Zero is default(GAction), so an uninitialized field or variable reports as CrashPopup.
        /// </summary>
        CrashPopup = 0,

        //Main
        Start = 1,  //Start Windows Partition Manager	
        Close = 2,  //Close
        StartupSituation = 3,  //Startup count
        ScreenDpi = 4,  //Screen Dpi

        BrandLocal = 5,    //Local hard disk brands    
        BrandExternal = 6, //External drive brand

        HardDiskNumber = 7,    //Number of hard disks

        PartitionNumberLocal = 8,  //Local partition number
        PartitionNumberExternal = 9,   //External partition number
        PartitionSizeLocal = 10,   //Local partition size
        PartitionSizeExternal = 11,    //External partition sizes

        DiskFormatLocal = 12,  //Local computer disk format
        DiskFormatExternal = 13,   //External machine disk format 
        FileSystemLocal = 14,  //Local computer file System        
        FileSystemExternal = 15,   //External machine file system
        /// <summary>
        /// The migration module and the partition manager module are counted separately here and in
        /// FromPartitionManagerLimit (17).
        /// </summary>
        FromMigrateOSLimit = 16,   //The number of times users start this functional model and cause red dots
        FromPartitionManagerLimit = 17,    //How many users start this function model and cause red spots
        Title = 18,            //This function name is top page (for example, the home page of the operating system migration is titled Start Migrate OS.)

        // UI
        Menu = 19,         //Menu option
        Register = 20,         //The menu option registers how many people (registered users)
        Main_Upgrade = 21,      //The main interface of the Expired User upgrade screen - How many times have you opened it        

        // Home
        ClickMigrateOS = 22,    //"Click the Migrate OS button on the main interface" to start the system migration function
        ClickPartitionManager = 23,     //Point Manage button start Partition Manager function
        BrandSource = 24,   //Brands of the source hard disk
        BrandTarget = 25,   //Brand of target drive
        PartitionSizeSource = 26,   //The size of the source hard disk partition
        HardDiskSizeTarget = 27,    //The capacity of the target hard disk
        DiskFormatSource = 28,      //The disc format of the source
        DiskFormatTarget = 29,      //Target drive format    
        Load = 30,      //Read
        StartInterface = 31,    //Start interface
        SelectDisk = 32,    //Interface from Home to SelectDisk
        ClickStart = 33,    //System Migration interface (Home panel) clicks the Start button
        BeforeLaunch = 34,  //Pop up boot disk tips before launch    
        RisWarning = 35,    //Risk warning
        Confirm = 36,   //Whether users need to click Migrate after restart
        DiskCheck = 37,     //Poll the disk before clicking the OK button
        Launch = 38,        //Running statistics

        //公共
        PromptRegister = 39,    //Register Prompt
        /// <summary>
        /// Both the home page Start and the migration page Start send this, so its count mixes the
        /// two entry paths.
        /// </summary>
        Migrate = 40,   //Click Home Page Start to enter system migration, clone disk or click Start button at bottom right of migration page!

        //Migrate
        Stop = 41,  //Click Stop at the bottom right of System Migration page    
        /// <summary>
        /// END (42) and End (58) differ only in case. Both are legal in C#, but a case-insensitive
        /// Enum.Parse cannot tell which is meant. END closes migration and End closes partition
        /// management.
        /// </summary>
        END = 42,   //The general ending of migration
        /// <summary>
        /// Success (43) belongs to migration and Successful (59) to partition management.
        /// </summary>
        Success = 43,   //Successfully complete the migration!  
        Retry = 44,     //Click Retry on the migration screen
        /// <summary>
        /// FailedLog (45) is the migration upload and FailLog (61) is the partition management
        /// upload.
        /// </summary>
        FailedLog = 45, //Click upload failure log on migration failure popup page
        MigrateTime = 46,   //Time and space used in entering the migration task
        // 新增统计
        Home = 47,          //Click Home
        EnterPManager = 48,  //Enter Partition Management  
        ClickFun = 49,      //Click to enter function popup        
        FunInterface = 50,  //Enter function main interface // top title
        Click = 51,         //Click Partition right to click the sub-function button to enter the function
        TaskListInterface = 52,     //Enter the partition functional task list
        ClickExecute = 53,  //Click Performance on Task List
        ConfirmExe = 54,    //Confirm Execution
        RegisterPrompt = 55,    //Register alert terminal statistics
        ExeInterface = 56,  // top title of execution page
        /// <summary>
        /// This and ProgramOccup (92) describe the same occupied-program prompt but are counted
        /// under different numbers.
        /// </summary>
        PromptPgramOccup = 57,  //Pop light: DiskInfo32 occupied
        End = 58,           //The End of Partition Management
        Successful = 59,    //Prompt box "execution successful"
        QuerySpace = 60,    // Query partition acquisition space class information
        FailLog = 61,       //Upload execution failure log
        // 磁盘类功能
        EnterPartitionManage = 62,  //Enter partition functional page
        /// <summary>
        /// CantfindDisk (383) is a separate event with its own number.
        /// </summary>
        CantfindDiskInManage = 63,  //In the functional page "No hard disk detected"
        FlushInManage = 64,  //Refresh in function
        ChkDevChangeInManage = 65,  //Check device in function
        SwitchDiskOpt = 66,     //Switch a disk to operate
        SwitchPar = 67,         //Switch partition actions
        UnInitialDisk = 68,     // Dialog box at the bottom of the partition area when non-Windows file system
        DynamicDiskInManage = 69,   //DynamicDiskInManage
        ClickDiskFuncInRight = 70,  //Click the child function on the right
        SubmitManageDiskTask = 71,  //Submit the partitioning task list
        ExcuteDiskFunc = 72,        //Perform disk operations
        FinishDiskFunc = 73,        //Disk related functions have been completed
        MixDiskFunc = 74,           // The function type is task mixing
        ConvertInManage = 75,       // Enter convert from function page
        // 分区类
        ClickParFuncInRight = 76,   //Click the child function on the right
        SubmitManageTask = 77,      //Submit the partitioning task list
        ExceptionInParFunc = 78,    // exception flag, "partition table" is not supported
        SubmitLimitByBitlocker = 79, //Bitlocker Partition Function
        UnPatientInRemove = 80,     //Close clicking Yes in the message box/two concurrent task messages that partition recovery is not operational/Clean not operational
        CleanInPartitionManager = 81, //Partition Clean up/ Clean Recommended
        HaveRecPart = 82,//An OEM partition exists
        UsrCareOEM = 83,//Concern for OEM partitions
        UsrReOEM = 84,//Restored OEM partition
        UsrSgOEM = 85,//Other OEM partition adopted operation
        ExcuteParFunc = 86,        //Perform partition related operations
        FinishParFunc = 87,        //Partition related functions have been completed
        MixParFunc = 88,           //Type of function is task mixing
        SimpleExcuteInManage = 89,  // One-click partition optimization
        ExeTime = 90, //Execution time of functional class tasks
        FormatWarning = 91,       //Waring format an NTFS partition
        ProgramOccup = 92,  // DiskInfo32.exe occupied prompt
        TaskList = 93,      //Go to task list page
        ClickDisk = 94, //A disk/Clean up space access and other functions of the Click Action partition
        ClickPition = 95, //Operate on top of a partition

        /// <summary>
        /// The values from 96 to 104 record the type of task that was executed, one value per task
        /// kind.
        /// </summary>
        ResizeExecuted = 96, //Adjust the partition size in task list page
        ExtendExecuted = 97, //Merge space in the Sizer page
        AdDiskLayoutExecuted = 98, //Adjust disk partition layout in Sizer page
        SplitExecuted = 99,  //Split partition task in task list page
        MergeExecuted = 100,  //Merge partition tasks in task list page
        DeleteExecuted = 101, //Delete data in the task list page
        CreateExecuted = 102, //Create partition tasks in the task list page
        FormatExecuted = 103, //Format a partition in the task list page
        CDriveLetterExecuted = 104,//Adjust partition drive letters in Task List page

        // 磁盘克隆
        EnterOSClone = 105, //System disk cloned
        SubmitOSDisk = 106, //Click Perform Task
        /// <summary>
        /// This carries the outcome, success or failure, of the OS disk clone task.
        /// </summary>
        SubmitOSDiskStatus = 107,//System disk cloned task successfully/failed
        /// <summary>
        /// NoSpaceTargetData (118), NoSpaceTarget (181) and NotEnoughData (339) are separate space
        /// events with their own numbers.
        /// </summary>
        NoSpaceTargetOS = 108,  //If the source disk is larger than the target disk, the system disk will switch to data disk cloning
        PreviewOSDisk = 109,     //Preview partition before executing a task on the system disk
        AdjustOSClone = 110,    //Adjust Partition before System disc cloned task
        DiskCloneOSStart = 111, // From the beginning of cloning to the end

        /// <summary>
        /// Unlike DiskCloneDataEnd (122), which marks completion, this one marks a stopped OS clone
        /// task.
        /// </summary>
        DiskCloneOSEnd = 112, //Stop cloned system disk task
        DiskCloneOSEndStatus = 113,             //Bitlocker retained to cloned status after system disk cloning task is completed
        /// <summary>
        /// DiskCloneError (216) holds the failure reason. This value and DiskCloneErrorData (123)
        /// only mark that a clone failed for each disk type.
        /// </summary>
        DiskCloneErrorOS = 114, //A clone of the OS disk failed
        DiskCloneOSRetry = 115, //Click Retry clone OS disk    

        EnterDataClone = 116, //Cloned data disk    
        SubmitDataDisk = 117,   //Click Perform Task
        NoSpaceTargetData = 118,    //Too small data disk space and cannot be performed
        PreviewDataDisk = 119,  //Preview partition before executing a task on the data disk
        AdjustDataClone = 120,    //Adjust partition before data disk cloning task
        DiskCloneDataStart = 121, // From the beginning of cloning to the end
        DiskCloneDataEnd = 122, //Cloned data disk task completed
        DiskCloneErrorData = 123, //A data disk clone fails
        DiskCloneDataRetry = 124, //Click Retry clone Data disk    

        // 分区克隆
        EnterPartitionClone = 125, //Cloned partition
        SubmitPartition = 126,  //Click Perform Task
        PreviewPartition = 127, //Preview before executing the top task of the partition
        PartitionCloning = 128, // From the beginning of cloning to the end
        PartitionCloneEnd = 129, //Cloned partiiton task completed
        /// <summary>
        /// Renaming a misspelled member keeps its number but changes what ToString returns, and any
        /// lookup by name would then miss it.
        /// </summary>
        PartiitonCloneRetry = 130, //Click Retry in clone partition task    

        // 无损转换(系统盘转换成GPT, NTFS fat32 hybrid)
        SelectCovert = 131, //Select Lossless convert
        /// <summary>
        /// Step numbers restart in each flow. Conversion runs 132 to 139, with Check (136) between
        /// steps 4 and 5. Download and creation run 140 to 143, and combining runs 145 to 149.
        /// </summary>
        _numDot_1EnterDiskCovert = 132, //1.Enter disk convert from NTFS to hybrid
        _numDot_2SelectFormat = 133, //2.Disk format selected for convert
        _numDot_3SelectDisk = 134, //3.Disk selected for convert
        _numDot_4Bitlocker = 135, //4.Bitlocker involved
        Check = 136, //Select style of partition table avanced
        _numDot_5CovertStart = 137, //5.Convert commenced
        _numDot_6CovertEnd = 138, //6.Convert completed
        _numDot_7CoverteRetry = 139, //7.Convert retry
        _numDot_1StartDownload = 140, //1.Start download
        _numDot_2FinshDownload = 141, //2.Download finished
        _numDot_3StartCreate = 142, //3.Start creating windows 2go
        _numDot_4FinshCreate = 143, //4.Created windows to go
        /// <summary>
        /// SelectPartiiton (144) and SelectPartition (153) are different events, and only the
        /// spelling separates them.
        /// </summary>
        SelectPartiiton = 144, //Select Partition
        _numDot_1SelectTarget = 145, //1.Select partition combine target
        _numDot_2AddTask = 146, //2.Add partition combine task
        _numDot_3SumTask = 147, //3.Summary partition combine task
        _numDot_4TaskStart = 148, //4.Start partition combine
        _numDot_5TaskEnd = 149, //5.Completed partition combine

        // 引导修复
        SelectPepairtype = 150, //Select Repair Type, Partition and Boot Repair
        SelectRepair = 151, //Select repair type
        EnterPartitionRepair = 152, //Partition repair
        SelectPartition = 153, //Select partition
        RepairStart = 154, //Start repairing
        RepairClose = 155, //Close after repair
        EnterBootRepair = 156, //Boot Repair
        StartBootRepair = 157, //Start Boot Repair
        EndBootRepair = 158, //End Boot Repair

        //商购
        BuyShow = 159,
        RightNow = 160,
        BuyNow = 161,

        //購買
        BuyClick = 162,
        /// <summary>
        /// Registration success is also counted by SaleRegister (310), ResizeRegistSuc (355),
        /// RegisterSucOfColor (417) and MXRegister (420).
        /// </summary>
        RegisterSuc = 163,
        BadSectors = 164,
        RebootTip = 165,
        RebootClick = 166,
        SecureTip = 167,
        SecureClick = 168,

        DiskLayout = 169, //Click Disk Layout
        ULSize = 170,

        ConvertRebootTip = 171,
        ConvertRebootClick = 172,
        ConvertFaillog = 173,

        //转换失败原因
        DiskPerMission = 174,
        DiskMayDestroyedC = 175,
        VssSituation = 176,
        SystemDisk = 177,

        ClickFixBoot = 178,

        ClickHealthy = 179,

        GoToRegiste = 180, //Go to registry activation
        NoSpaceTarget = 181, //Insufficient space, can't be executed

        ClickPE = 182, //Click PE
        AddPE = 183, //Add PE
        EnterChoice = 184, //Enter PE selection page
        ChoicePE = 185, //Select PE version
        CheckTypeOfPartitionTable = 186, //View partition table type
        GetPE = 187, //Request PE version
        PEResult = 188, //PE version result obtained
        ReloadPE = 189, //Try again

        FirstToGuide = 190, //First time using boot disk prompt
        CauseFail = 191, //Boot disk creation failed
        PE = 192, //Count the time between creating boot disk
        ClickPELoad = 193, //Create a boot disc directly without using windows PE (click to enter Safe Mode at Startup)

        DeleteSpecialPartition = 194, //First backup and then restore popup window clicked delete special partition option
        Recommend = 195, //Recommended parameters
        IntoSwitch = 196, //Enter disk quick switch
        IntoFileList = 197, //Enter file list
        /// <summary>
        /// SaveAS (198) and SaveAs (283) differ only in case, the same as END and End.
        /// </summary>
        SaveAS = 198, //Click the Save As button to export the text
        ClickFinish = 199, //Click to complete at the bottom of the form
        ClickSwitch = 200, //Click to Switch Now
        StartSwitch = 201, //Start switching up
        EndSwitch = 202, //End Switch

        IntoEraser = 203, //Enter disk erase page
        ClickEraser = 204, //Click Erase Now
        InsistDynamicDisk = 205, //Click "Insist" on the warning interface of the dynamic disk
        ConfirmEraser = 206, //Check the speech and click the button on the confirmation erasure interface
        StartEraser = 207, //Start erasing at the bottom of the form
        FinishEraser = 208, //Erase tasks

        /// <summary>
        /// This covers both disk kinds, while AdjustOSClone (110) and AdjustDataClone (120) count
        /// each kind alone.
        /// </summary>
        AdjustClone = 209,   //Adjust partition before operating system disk and data disk cloning (cancellation function)
        AddResize = 210,     //Added partition changeter and added cloning curve
        IntoResize = 211,    // enter Partition Size
        ResizeInfo = 212,   //Partition size supported for smooth translation (info)
        ResizeFinish = 213, //Partition resize finished
        //Level 4 Scene Buried Point
        AdjustFailReason = 214,  //Adjust partition failure reason (and combined with global statistics from no space to space)
        ResizeFailReason = 215,  //Reason for failure to change Partition Size
        DiskCloneError = 216,    //Reason for failure of cloning

        Turn4D = 217, //Turn4D
        WindowsUp11 = 218, //Win11Up
        WindowsDown = 219, //Win11Down
        EnterInstall = 220, //Enter installation of current windows
        EnterWinDownload = 221,
        StartWinProcess = 222, //Start windows process
        WinProcessEnd = 223, //The windows process ends
        WinFailReason = 224, //windows failure reason
        EnterUpdate = 225, //Enter the update page
        ClickCandU = 226, //Click C and U Test
        ClickStartWin11Up = 227, //Click to start upgrade windows11
        Win11UpFinish = 228, //Win11 Upgrade Completion Status
        UpFailReason = 229, //Upgrade failure reason (and combine all possibilities of failure into)

        MBRCantUp = 230,
        /// <summary>
        /// These three names keep their underscores. Any change to them changes the text that
        /// ToString returns.
        /// </summary>
        Trigger_Renewal_Update_Popup = 231, //Trigger_Renewal_Update_Popup ----when show renew part 
        Click_Claim_Now = 232, //Click_Claim_Now ----when click clain now
        Close_Renewal_Update_Popup = 233, //Close_Renewal_Update_Popup ----when close renew part

        ReturnResult = 234, //Back and Return to Result

        //New win11 upgrade popup
        //Not enough disk space to keep authorized folders type:
        //Partition table type doesn't meet system requirement type:
        Disk_Null_Tips = 235, //tips
        Scene_ToClone = 236, //Intention Cloning
        Disk_Null_Trans = 237, //Converted to Local Cloning
        //Source disk is damaged type:
        Disk_Damage_Tips = 238,
        Disk_Damage_Detail = 239,
        Disk_Damage_Know = 240,
        //Target disk storage insufficient type:
        Disk_Space_Tips = 241,
        Disk_Space_Detail = 242,
        Disk_Space_Trans = 243,
        Disk_Space_Register = 244,
        //Click when upgrading needs to be converted to GPT prompt
        Up_TransTo_Convert = 245,

        IntoUpdateWin11 = 246,//enter windows 11 upgrade

        //Backup function：
        FirstRunBackupSelect = 247,//First run backup function popup
        ConfigTime = 248,//Setting backup frequency
        KnownHowToBackup = 249,//How to Backup
        FirstClickRestore = 250,//Click Restore for the first time to enter the partition selection interface
        ClickRestoreOS = 251,//Click to restore the operating system prompt
        BackupLog = 252,//Click to view the backup log

        //Backup Manager
        ClickBackupManage = 253,//Backup Manager
        //Backup Manager - (Restore Side) ; [Restore (partition function)]
        ClickImportInRestore = 254,//Import
        ChangeBackup = 255,//Modify the backup name
        /// <summary>
        /// Deleting a backup task and deleting its backup file are counted separately.
        /// </summary>
        DeleteBackupWork = 256,
        DeleteBackupFile = 257,
        BackupNoExist = 258,//Missing backup file

        ReturnSelectDisk = 259,//Go back to the backup page

        SuggestSplitRestore = 260,//Suggest splitting backup - (partition function guide)

        ClickChangeStorageInDisk = 261,//Modify the backup storage location

        WillReturnBackupType = 262,
        ReturnBackupType = 263,//Go back to the backup type - [Backup Settings]
        //Generic Functions
        TypeOfBackup = 264,
        SelectedDiskFinish = 265,
        SelectedDiskFinishForPart = 266,
        TurnPathInBackup = 267,
        AllChoice = 268,
        PartAllChoice = 269,

        //Select the path to generate the path backup native functional: After selecting the backup, you can enter the generate file path backup
        ReviewFile = 270,
        //Select the path to generate the path backup native functional: After selecting the backup
        TurnPathInReview = 271,

        UserSetting = 272,

        /// <summary>
        /// StartBackup, StartBackupOS and StartBackupPart are three events. The completion values
        /// 278 to 280 pair with them in the same order.
        /// </summary>
        StartBackup = 273,//Start the backup - [Back up (partition)]
        StartBackupOS = 274,//Start a system backup - [Backup (system)]
        StartBackupPart = 275,//Start the backup
        BackupFrequency = 276,//Set Backup Frequency
        StopBackup = 277,//Click the stop backup button

        BackupFinish = 278,//Backup completion page
        //Backup - [execute task page automatically skips to backup completion page]
        BackupFinishOS = 279,//Backup completion screen

        //Backup - [execute task page automatically skips to backup completion page]
        BackupFinishPart = 280,//Backup completion screen

        //Restore
        IntoRestore = 281, // Enter the restore page

        //Recovery will jump to the task generation page, Native functions: view the path button on the selected backup task, and generate the path backup locally
        TurnPath = 282,
        SaveAs = 283,

        //Restore - (partition) page
        ClickStore = 284,
        ClickTipsOfRestore = 285,
        //Restore - Restoring documents [Select Restore]
        RestoreFile = 286,
        //Restore - Restoring Partitions [Select Restore]
        RestorePartition = 287,
        /// <summary>
        /// This is one of the restore choices, alongside RestoreFile (286) and RestorePartition
        /// (287).
        /// </summary>
        RestoreToSource = 288,//Restoring data to source disk

        //Restoring the operating system
        BurnOSLocalPE = 289,
        PullOSRestoreWindow = 290,
        ClickRebootRestoreOS = 291,

        //Complete restore prompt
        StopWarnning = 292,//Pop up stop restore prompt
        StopRestore = 293,//Stop restore
        RestoreFinish = 294,//Restore completed

        //Backup Crash
        BackUpCrashMemory = 295, //back up when Crash memory.dmp

        //4D app operation
        AfterRegist = 296, //Point 4D and register
        ClickRefer4d = 297, //click 4D button in Restore Page/ select part to back up  

        //Back Up Result Upload 
        ShowUpload = 298,  // "Upload Result"
        ClickUpload = 299, //Upload button
        ClickUploadUrl = 300, //Copy link button    
        SureUpload = 301, //"Backup Result Upload" pop confirm button
        EndDetail = 302, //Backup Manager detail

        //Backup UI
        TransAI = 303,
        ClickBackupVerify = 304,
        StartVerify = 305,
        EndVerify = 306,
        CloseBackupVerify = 307,

        //Sales promotion：
        SaleOut = 308, //Sale popup
        SaleBuy = 309, //Pipe buy button
        SaleRegister = 310,    //"Buy successfully, please register" pops and clicks the Register button
        StillLeave = 311,
        SaleThink = 312,   //"Think about it and discuss with someone"
        mixsaleconsole = 313, //"Free notification removed"

        ClickCloseSale = 314, //Close sales popup    
        ClickCloseThenReturn = 315, //The window "Local Migration Operation System" after closing the pop 1
        ClickPartRec = 316,  //Pop up the window click Partition Rec NTFS
        QuickScan = 317,//Quick scan
        QuickResult = 318,//Quick scan result

        TotalScan = 319,//Full scan
        Scanfinish = 320,  //Scanning completed
        RecStart = 321, //Start recovering
        EnterRecovery = 322,  //Enter recovery partition
        ClickRec = 323,//Click recovery
        RecClose = 324, //Close after restore
        OSMigrate = 325, //Enter OS

        AppMigrate = 326, //Move apps and games
        ClickSearch = 327,//Search
        ClickSearchTrue = 328, //Directory found
        SelectAppMoveTarget = 329,//Select Move Apps Target
        ConfirmMove = 330, //Confirm move
        /// <summary>
        /// ExceptionMove (331) and ErrorMove (334) are separate codes within the same move flow.
        /// </summary>
        ExceptionMove = 331, //Anomaly code during move
        EnterMove = 332, //Enter Move page
        MoveFinish = 333, //Click Complete Move
        ErrorMove = 334, //Error code of hiding partition during move
        HideDiskOpr = 335, //The operation to operate separately by switching discs is
        LookDiskOpr = 336, //Opening command window to view
        BuyHide = 337, //Hiding partition purchase portal
        ClickFixTurn = 338, //Repair uncheck converted task
        NotEnoughData = 339, //Prompt target drive is not enough for source drive and cannot be cloned.
        CantUp = 340, //Win7 Server cannot be upgraded
        ReTipConvertWin = 341, //Win11 upgrade prompt Win11 upgrade premise requirement MBR is converted to gpt
        CheckInWin = 342, //Upgrade to Initial step
        /// <summary>
        /// These belong to the Windows 11 upgrade path. The conversion page uses
        /// _numDot_5CovertStart (137) and _numDot_6CovertEnd (138) instead.
        /// </summary>
        CovertStartWin = 343, //Conversion starts
        CovertEndWin = 344, //Conversion completion
        ClickCloneSource = 345, //Click to clone source disk
        ReTipConvert = 346, //Disk format conversion after disk layout is transferred
        ClickResize = 347, //Click change partition size
        ClickAnotherPar = 348, //Click the resize action function tips to change the target partition
        CantClickAnotherPar = 349, //The task create task times >= 1 can't click on the partition operation to appear
        CantRecommonResize = 350, //Cannot adjust non-inverted directions when cloning another disk
        CancelResize = 351, //Cancel change partition size
        UserMakeSureResize = 352, //User-affirmed changes to partition size
        ResizeAction = 353, //Adjusting partition size
        ResizeToBuy = 354, //Partitions change to purchase
        ResizeRegistSuc = 355, //Sub-functions change to registration after purchase

        WindowsToGo = 356, //WindowsToGo
        StartWintogo = 357, //Start making
        MakesureWintogo = 358, //Confirm making
        EnterWintogo = 359, //Enter Production
        EndWintogo = 360, //End of Manufacturing
        ReStartWintogo = 361, //Restart making
        WintogoResult = 362, //Results

        //Bitlocker decryption
        ClickRemoveBitlocker = 363, //Click Find the key
        ClickBurpPEForBitlocker = 364, //Production of pe disk
        EnterChoiceBitlockerPE = 365, //Enter creating boot station
        IntoBurnBitlockerTool = 366, //Enter burn Bitlocker tool
        NoBitlocker = 367, //No encrypted discs
        FlusBitlocker = 368, //Refresh
        ClickUnlock = 369, //Click to unlock
        BitlockerUnlock = 370, //Unlock Screen
        EnterPasswordFinder = 371, //Enter password finder
        ClickAccountLooker = 372, //Click to see encrypted passwords
        EnterPasswordInput = 373, //Go to the input password page
        LeaveBitlocker = 374, //Go to the main page
        FinishPasswordFinder = 375, //Password finder finished
        ClickAccountLookerFinal = 376, //Click the Find the key outside _ to show the usage function
        ClickManualUnlock = 377, //Click the manual unlock option
        AutoUnlockCantFind = 378, //Automatic unlock cannot find encrypted key
        ReturnCantFind = 379, //Find the key to return to Bitlocker

        //Backup key successful added 
        RestoreBitPass = 380,  //click restore in backing up/clean up page 
        //Restricted Restore
        LimitRecovery = 381,
        //Windows Cleanup
        ComputerInc = 382,
        CantfindDisk = 383,
        SpacialEnv = 384,
        EnterWindowsCleanup = 385,
        StartCleanupScan = 386,
        LeaveCleanup = 387,
        CleanupScanFinish = 388,
        CleanupScanNull = 389,
        ClickReturnCleanup = 390,
        UserEnvirInCleanup = 391,
        UserClickEnvirInCleanup = 392,
        UserAnaInCleanup = 393,
        CleanupDetail = 394,
        SwitchDetail = 395,
        ClickClean = 396,
        CleanupBuyAna = 397,
        OnlyCleanFree = 398,
        EnterCleanup = 399,
        CleanupFinish = 400,

        //user test and scan
        ScanResultSel = 401,
        SelectInFrontOfThat = 402,
        UserClickTestDisk = 403,
        UserRunTestDisk = 404,
        UserTestDiskFinish = 405,
        TestDiskHistory = 406,
        TDHistoryOFDevice = 407,
        UserClickScanBadSec = 408,
        UserRunScanBadSec = 409,
        BadSecHistory = 410,
        UserScanFinish = 411,

        //5.Color theme
        ColorTheme = 412, // buried point of color, switch positioning
        ClickSwitchTheme = 413,//buried point of switching color,
        ThemeSwitchResult = 414,// buried point of switching color result

        //6.Colorful registration buying buried points
        BuyShowOfColor = 415, //"4D mouse standard color color code color" popup
        BuyNowOfColor = 416, //Colorful Buy Now
        RegisterSucOfColor = 417, //Color code color registration successful

        //7.Mouse4D buys buried points
        PopCloseInMX = 418,  //  MouseBuyWindow pops up for burial when closing
        MXClickBuy = 419,//Mouse buy click
        MXRegister = 420, //Mouse registry successful
        MXRegisterReason = 421,

        /// <summary>
        /// This is the prompt shown before the recovery partition repair.
        /// Repair_RecoverPartition_result (425) carries the result.
        /// </summary>
        RestorePartition_Info = 422, //Prompt when clicking repair partition button
        Click_Repair_RecoveryPartition = 423,
        Click_RepairNow = 424,
        Repair_RecoverPartition_result = 425,

        SourceDiskHaveEFI = 426,
        GoREsizeC = 427, //From disk management interface expand the c drive and enter the sizer partition page 
        UpFailAnalysis = 428, //When enter the  x, Analyze Upfail
        SliderTip = 429,//Slider tip
        ExtendGuide = 430,//After clicking on the area left of the partition
        DelAfterPreview = 431,//buried points of preview old partition
        AdjustingActuallyDel = 432, //entry to delete the old partition(actual execution)

        // simple functions
        ContactUs = 433,//backup failure contact customer service
        EnterResizeStatus = 434, //Adjust size function buried point status parameters
        StartResizeStatus = 435, //Start the execution of the sizer function and record the parameter conditions
    }
}
