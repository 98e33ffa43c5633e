using System;
namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The numeric values are the contract: this enum is [Serializable] and its codes come from
    /// other modules, so changing a number changes what a stored or received code means. Append new
    /// members instead of renumbering.
    /// </summary>
    [Serializable]
    public enum ErrorCode
    {
        /// <summary>
        /// Zero is the default value of the enum, so an ErrorCode field that is never assigned
        /// reads as None, which means success.
        /// </summary>
        None = 0,//证明没有额外错误参数  就是成功的长太
        /// <summary>
        /// Other names the callers use for None.
        /// </summary>
        Success = None,
        NOERROR = None,
        NoError = None,
        Failed_Unkonow = 1,
        /// <summary>
        /// Cancellation has several codes: Stop, Failed_USER_EXIT, USER_STOP, User_Cancel and
        /// WINTOGO_ERROR_USER_STOP. Code that treats a user abort differently from a failure must
        /// check every one it can receive.
        /// </summary>
        Stop = 2,
        ERROR_PARA = 3,
        Failed_DownloadFail = 4,
        Failed_OutofSpace = 5,
        Failed_NetWorkError = 6,
        Failed_UnzipError = 7,
        #region 设备IO 错误码
        /// <summary>
        /// Members are grouped by module, and declaration order does not affect their values. The
        /// 2000, 2300 and 2400 blocks below are out of numeric order, but none of them overlap.
        /// </summary>
        ERROR_SERVER_INIT_FAILED = 1000,          // 创建通讯服务失败
        ERROR_SERVER_SEND_FAILED = 1001,          // 服务端消息发送失败
        ERROR_SERVER_INVALID_CMD = 1002,          // 服务端异常
        ERROR_DEVICE_IO_INVALID_PERAMETER = 1100,  // 参数无效
        ERROR_DEVICE_IO_FAIL_OPEN = 1101,          // 打开设备失败
        ERROR_DEVICE_IO_NOT_OPEN = 1102,           // 设备未打开
        ERROR_DEVICE_IO_FAIL_READ = 1103,          // 读设备失败
        ERROR_DEVICE_IO_READ_TIMEOUT = 1104,       // 读超时
        ERROR_DEVICE_IO_FAIL_WRITE = 1105,         // 写设备失败
        ERROR_DEVICE_IO_WRITE_OUTTIME = 1106,      // 写超时
        ERROR_DEVICE_IO_SKIP = 1107,               // 跳转设备失败
        ERROR_DEVICE_IO_NOT_SKIP = 1108,           // 跳转设备错误
        #endregion 设备IO 错误码

        #region 数据克隆 错误码
        /// <summary>
        /// Kept separate from ERROR_DISK_OPEN-style codes in the 1400 range, because each module
        /// reports its own numbers even when the meaning is similar.
        /// </summary>
        ERROR_CONTEXT = 1200,             // 错误的 克隆上下文
        ERROR_OPERATION = 1201,           // 克隆时遇到错误的操作
        ERROR_DISK_OPEN = 1202,           // 打开磁盘失败
        ERROR_DISK_IO = 1203,             // 读/写磁盘失败
        ERROR_OP_INIT = 1204,             // 初始化克隆操作失败
        ERROR_PART_TABLE = 1205,          // 读取分区表失败
        ERROR_PART_TABL_INIT = 1206,      // 初始化分区表失败
        ERROR_PART_TABL_OVERLAP = 1207,   // 分区表有重叠
        ERROR_FIND_TARGET_PART = 1208,    // 未找到相应的分区
        #endregion 数据克隆 错误码


        //通用错误代码
        Failed_ProcessOccupy = 1400,    //进程可能被杀死
        Failed_DataCheck = 1401,        //数据错误，与文件系统无关
        Failed_ChangeLetter = 1402,     //更改驱动器分区标签错误
        Failed_LetterOccupy = 1403,     //驱动器盘符被占
        Failed_OpenDisk = 1404,         //打开磁盘错误
        Failed_GetDiskLayout = 1405,    //获取分区表信息错误
        Failed_SetDiskLayout = 1406,    //设置分区表信息错误
        Failed_BadTrack = 1407,         //读写扇区坏道
        Failed_Format = 1408,           //格式化文件系统错误
        Failed_Allocate = 1409,         //创建分区错误
        //文件系统操作代码
        Failed_CompressOpen = 1410,     //文件系统压缩的打开失败
        Failed_CompressMove = 1411,     //文件系统压缩的移动失败
        Failed_Move = 1412,             //文件系统移动失败
        Failed_GetFreeSpace = 1413,     //获取文件碎片块占用块信息失败
        Failed_GetFile = 1414,          //获取文件碎片块信息失败
        Failed_MoveFile = 1415,         //文件系统数据移动错误
        Failed_CompressPart = 1416,     //文件系统压缩的分区错误
        Failed_ExtendRead = 1417,       //文件系统扩展读取错误
        Failed_ExtendMove = 1418,       //文件系统压缩超界
        Failed_OverMegreSpace = 1419,   //超过整理最大范围
        Failed_NoSort = 1420,           //没有碎片的文件要整理
        Failed_OverExtendSpace = 1421,  //超过拉伸最大范围
        Failed_QueryCompress = 1422,    //压缩空间不足
        Failed_LockPartition = 1423,    //分卷加密失败
        Failed_NoMoveFile = 1424,       //超出最大不能移动的范围
        Failed_RepairSystem = 1425,     //修复系统错误
        Failed_BadSystemFile = 1426,    //修复系统错误
        Failed_CompressNotSupport = 1427,  //压缩不支持    
        Failed_ConvertDpt = 1428,          //转换DPT错误
        //离线烧录相关         
        Failed_BURNING_PARAMETER = 1440,        //验证客户资料文件失败  
        Failed_BURNING_ISO_ABN = 1441,          //验证iso文件失败            
        Failed_BURNING_FORMAT = 1442,           //格式化失败
        Failed_BURNING_ISO_COPY = 1443,         //拷贝文件出错
        //磁盘克隆相关
        OPEN_DEVICE_FAIL = 1450,//打开设备错误
        NOT_FIND_VOLUME = 1451,//没有找到合适的分区
        DISK_SIZE_NOTENOUGH = 1452,//目标盘不足够容纳已使用的空间
        DELETE_PARTITION = 1453,//删除分区失败
        CLONE_PARTITION = 1454,//分区克隆失败
        Failed_USER_EXIT = 1455,// 用户退出
        READ_WRITE = 1456,      // 读盘失败
        COPY_DATA = 1457,       // 复制数据报错
        CREATE_PARTITION = 1458,// 分区创建失败
        DISK_RAW = 1459,        // 磁盘出现Raw格式

        /// <summary>
        /// The 1470–1484 block belongs to system migration and comes after the 1450–1459 disk-clone
        /// block. A new member should take the next free number within its own block.
        /// </summary>
        OS_64 = 1470,               //系统不支持：请使用64位操作系统！
        NOFIND_DESTDISK = 1471,     //找不到符合要求的目标磁盘！
        CLEAR_DESTDISK_ERR = 1472,  //清理目标磁盘数据失败！
        SRCDISK_TYPE_NOGPT = 1473,  //源系统磁盘类型不是GPT！
        GET_SRCDISK_INFO = 1474,    //获取源系统磁盘信息错误！
        SET_DESTDISK_INFO = 1475,   //设置目标磁盘信息错误！
        SET_ESP_MSR_GUID = 1476,    //设置ESP、MSR分区GUID失败！
        DISKCOPY_ERR = 1477,        //磁盘数据复制错误！
        DISK_ONLINE_FAIL = 1478,    //磁盘脱机失败！
        ASSIGN_LETTER_ERR = 1479,   //分配盘符错误！
        BCD_REPAIR_ERR = 1480,      //引导修复错误！
        USER_STOP = 1481,           //用户终止操作！
        OPENDISK_ERR = 1482,        //打开磁盘错误！
        GETCLUSTERINFO_ERR = 1483,  //获取簇信息失败！
        CREATETARGETVOLUME_ERR = 1484,//创建目标分区错误！

        //分区调整
        TSFC_NOT_INIT = 1500,                        // 分区调整初始化失败
        /// <summary>
        /// TSFC_* (1500–1507) and the 2300–2307 block below list the same steps in the same order
        /// under different numbers. They stay separate values, so a switch must handle both sets.
        /// </summary>
        TSFC_INIT_FILESYSTEM = 1501,                 // 初始化文件系统信息失败
        TSFC_SCANFILE = 1502,                        // 扫描文件系统失败
        TSFC_MOVE_LAGERFILE = 1503,                  // 移动大文件失败
        TSFC_CONVERT = 1504,                         // 转换文件系统位图失败
        TSFC_NOT_ENOUGH_SPACE = 1505,                // 空间不足
        TSFC_CHANGE_PARTITION_TYPR = 1506,           // 修改分区类型失败
        TSFC_GET_THROW_FILE = 1507,                  // 获取被抛出文件失败

        /// <summary>
        /// The 2400 series starts here, stops at 2417, and resumes at RSC_ERROR = 2418. A new
        /// member in this series should start at 2424, after OverLimit_Disk_ERROR = 2423.
        /// </summary>
        DISKCLONEPREVIEWFAILED = 2400,//磁盘克隆预览失败
        //分区修复相关
        REPAIR_EXIT = 2401,
        REPAIR_SCANOVER = 2402,
        REPAIR_OVERLIMIT = 2403,
        REPAIR_SIZEOVET = 2404,
        REPAIR_SYSTEMPROTECT = 2405,

        FAILED_PARTBAD = 2406,     // 错误的分区
        PARTFILESIZE_ERROR = 2407,     // 分区大小不足

        PE_DISKUNENOUGHSPACE = 2408,
        PE_NETWORKLOW = 2409,
        PE_GETISOERROR = 2410,
        PE_NONEERROR = 2411,
        PE_DEVICEERROR = 2412,
        ESD_TO_ISOERROR = 2413,
        ISO_START_ERROR = 2414,
        Win_Update_DOWNLOAD_CANCEL = 2415,
        Win_Update_NetWorkError = 2416,
        Win_Update_Failed_Unkonow = 2417,

        //数据克隆模块
        ERROR_CLONE_DATA = 2000,
        /// <summary>
        /// The next four members have implicit values, one more than the previous member: 2001,
        /// 2002, 2003, 2004. Inserting a member above them shifts all four.
        /// </summary>
        ERROR_THEARD,
        ERROR_REPAIR_BOOT,
        ERROR_DISK_OPT,
        ERROR_FILESYSTEM,

        //文件系统转换、分区大小变更
        NOTINIT = 2300,                        // 初始化失败
        INITFILESYSTEMFAILED = 2301,                 // 初始化文件系统信息失败
        SCANFILEFAILED = 2302,                        // 扫描文件系统失败
        MOVELARGEFILEFAILED = 2303,                  // 移动大文件失败
        CONVERTFAILED = 2304,                         // 转换文件系统位图失败
        NOTENOUGHSPACE = 2305,                // 空间不足
        CHANGEPARTITIONTYPEFAILED = 2306,           // 修改分区类型失败
        GETTHROWFILEFAILED = 2307,                  // 获取被抛出文件失败
        /// <summary>
        /// This member has no TSFC_* counterpart, so the two parallel sets are not one-to-one.
        /// </summary>
        GETPARTITIONINFOFAILED = 2308,                // 读取文件系统信息失败

        /// <summary>
        /// This continues the 2400 series that ends at 2417 above. The block is only split up in
        /// the source.
        /// </summary>
        RSC_ERROR = 2418,
        CPSC_ERROR = 2419,
        USC_ERROR = 2420,
        REC_ERROR = 2421,
        POH_ERROR = 2422,
        OverLimit_Disk_ERROR = 2423,

        //分区数据恢复
        RECOVERY_EXCUTE_ERROR = 2500,
        /// <summary>
        /// The members from here through RECOVERY_PART_SUCCESS take implicit values 2501 to 2517 in
        /// declaration order. Inserting or reordering a member changes every later value in this
        /// block.
        /// </summary>
        DEVICE_UNOPEN_ERROR,
        DEVICE_READ_ERROR,
        DEVICE_LOCK_ERROR,
        RECOVERY_READEND_ERROR,
        RECOVERY_SETPOINT_ERROR,
        /// <summary>
        /// This block holds outcomes, not only failures: RECOVERY_EXIT_SUCCESS (2506),
        /// RECOVERY_SCAN_FINISH (2507) and RECOVERY_PART_SUCCESS (2517). A test of "not None" alone
        /// would treat them as errors.
        /// </summary>
        RECOVERY_EXIT_SUCCESS,
        RECOVERY_SCAN_FINISH,
        DEVICE_OPEN_ERROR,
        RECOVEY_API_ERROR,
        RECOVEY_DISKPART_ERROR,
        RECOVEY_UNSPACE_ERROR,
        RECOVEY_NOREPAIRFILE_ERROR,
        RECOVEY_NOLETTER_ERROR,
        RECOVEY_NOBADSECTOR_ERROR,
        RECOVEY_SPACEOVERLIMIT_ERROR,
        RECOVERY_COMMON_ERROR,
        RECOVERY_PART_SUCCESS,

        //分区备份和还原
        BackUpFile_Operate_Fail = 2700,
        /// <summary>
        /// The members from here through DeviceIO_Exception take implicit values 2701 to 2711. That
        /// stays below FileBackUp_Fail = 2801, so there is room for 89 more members before the two
        /// blocks collide.
        /// </summary>
        BackUpDisk_operate_Fail,
        BackUpPart_Operate_Fail,
        RestoreFile_Operate_Fail,
        RestoreDisk_operate_Fail,
        RestorePart_Operate_Fail,
        RestoreBoot_Operate_Fail,
        PreviewFile_Operate_Fail,
        Open_Disk_Fail,
        Part_Lost,
        FileSystem_Exception,
        DeviceIO_Exception,

        //文件系统备份和还原
        FileBackUp_Fail = 2801,                 // 备份失败
        FileBackUp_Oprate_Fail = 2802,          // 系统操作失败
        FileBackUp_Open_Fail = 2803,            // 打开文件失败
        FileBackUp_Read_Fail = 2804,            // 读取文件失败
        FileBackUp_Write_Fail = 2805,           // 写入文件失败


        /// <summary>
        /// This is the only member in the 2900 range.
        /// </summary>
        Invaild_BackUpFile = 2900,             // 错误的备份文件

        #region 万能镜像错误码
        /// <summary>
        /// This WINTOGO_ERROR_* region stays open until the second #endregion after the Bitlocker
        /// block, so the Bitlocker region is nested inside it.
        /// </summary>
        WINTOGO_ERROR_INVALID_PARAM = 3100,           // 参数无效
        WINTOGO_ERROR_INIT_FAILED = 3101,             // 初始化失败
        WINTOGO_ERROR_NOT_IMPLEMENTED = 3102,         // 功能未实现
        WINTOGO_ERROR_MEMORY_ALLOCATION = 3103,       // 内存分配失败
        WINTOGO_ERROR_UNKNOWN = 3104,                 // 未知错误
        WINTOGO_ERROR_IMAGE_CHECK_FAILED = 3105,      // 镜像验证失败
        WINTOGO_ERROR_IMAGE_NOT_FOUND = 3106,         // 镜像文件不存在
        WINTOGO_ERROR_IMAGE_FORMAT_UNSUPPORTED = 3107,// 不支持的镜像格式
        WINTOGO_ERROR_IMAGE_CORRUPTED = 3108,         // 镜像文件已损坏
        WINTOGO_ERROR_DEVICE_INVALID = 3109,          // 无效的设备
        WINTOGO_ERROR_DEVICE_NOT_FOUND = 3110,        // 设备不存在
        WINTOGO_ERROR_DEVICE_BUSY = 3111,             // 设备忙
        WINTOGO_ERROR_DEVICE_WRITE_FAILED = 3112,     // 设备写入失败
        WINTOGO_ERROR_DEVICE_FORMAT_FAILED = 3113,    // 设备格式化失败
        WINTOGO_ERROR_DEVICE_MOUNT_FAILED = 3114,     // 设备挂载失败
        WINTOGO_ERROR_DEVICE_UNMOUNT_FAILED = 3115,   // 设备卸载失败
        WINTOGO_ERROR_OPERATION_CANCELLED = 3116,     // 操作已取消
        WINTOGO_ERROR_XML_GENERATION_FAILED = 3117,   // XML生成失败
        WINTOGO_ERROR_XML_WRITE_FAILED = 3118,        // XML写入失败
        WINTOGO_ERROR_XML_INVALID_CONFIG = 3119,      // XML配置无效
        WINTOGO_ERROR_CUSTOMIZATION_FAILED = 3120,    // 定制化设置失败
        WINTOGO_ERROR_CUSTOMIZATION_COPY_FAILED = 3121,       // 定制化文件复制失败
        WINTOGO_ERROR_CUSTOMIZATION_INVALID_FLAGS = 3122,     // 定制化标志位无效
        WINTOGO_ERROR_INIT_LOG_FAILED = 3123,         // 日志初始化失败
        WINTOGO_ERROR_INIT_RUFUS_FAILED = 3124,       // Rufus引擎初始化失败
        WINTOGO_ERROR_INIT_OPTIONS_FAILED = 3125,     // 配置选项初始化失败

        // === 在线UUP ESD 镜像查询服务错误码 (3126~3135) ===
        WINTOGO_ERROR_QUERY_INVALID_PARAM = 3126,         // 无效的查询参数
        WINTOGO_ERROR_QUERY_INVALID_VERSION = 3127,       // 不支持的Windows版本
        WINTOGO_ERROR_QUERY_INVALID_EDITION = 3128,       // 不支持的Windows版本类型
        WINTOGO_ERROR_QUERY_INVALID_LANGUAGE = 3129,      // 不支持的目标语言
        WINTOGO_ERROR_QUERY_INVALID_ARCH = 3130,          // 不支持的目标架构
        WINTOGO_ERROR_QUERY_INVALID_XML_URL = 3131,       // 无效的XML下载链接
        WINTOGO_ERROR_QUERY_DOWNLOAD_FAILED = 3132,       // XML下载失败
        WINTOGO_ERROR_QUERY_FILE_NOT_FOUND = 3133,        // 查询目标文件不存在
        WINTOGO_ERROR_QUERY_XML_PARSE_FAILED = 3134,      // XML解析失败
        WINTOGO_ERROR_QUERY_NO_MATCH_FOUND = 3135,        // 未找到匹配的镜像文件

        // === 下载服务错误码 (3200~3299) ===
        WINTOGO_ERROR_NetWorkError = 3200,          // 网络错误
        WINTOGO_ERROR_USER_STOP = 3201,             // 用户中断下载
        WINTOGO_ERROR_GET_DOWNLOAD_PATH = 3202,     // 获取下载路径失败

        #region Bitlocker解锁错误码
        /// <summary>
        /// The Bitlocker codes below 3301 are implicit: INVALID_DRIVELETTER is 3302, and the
        /// numbers run up to KEY_EMPTY at 3313. Their order is part of their values.
        /// </summary>
        SEARCH_UNLOCK_BITLOCKER_INIT_ERROR = 3300,                       // 初始化Bitlocker解锁失败
        SEARCH_UNLOCK_BITLOCKER_SDK_NOTINIT = 3301,                      // bitlocker解锁sdk未初始化
        /// <summary>
        /// Both this member and the next carry the comment "盘符无效", but their values differ (3302
        /// and 3303).
        /// </summary>
        SEARCH_UNLOCK_BITLOCKER_INVALID_DRIVELETTER,                     // 盘符无效
        SEARCH_UNLOCK_BITLOCKER_INVALID_DRIVEFORMAT,                     // 盘符无效 无效格式
        SEARCH_UNLOCK_BITLOCKER_NOTRETRIEVE_IDENTIFIER,                  // 无法检索标识符
        SEARCH_UNLOCK_BITLOCKER_UNLOCK_FAILED,                           //  解锁失败
        SEARCH_UNLOCK_BITLOCKER_NOTMATCH_RESTOREKEY,                     // 恢复密钥不匹配
        SEARCH_UNLOCK_BITLOCKER_TRIGGER_ERROR,                           // 触发器异常
        SEARCH_UNLOCK_BITLOCKER_ENPTY_PARAMETER,                         // 参数为空
        SEARCH_UNLOCK_BITLOCKER_CMDEXECUTE_FAILED,                       // 命令行执行失败
        SEARCH_UNLOCK_BITLOCKER_DEVICEREAD_FAILED,                         //设备读取失败
        SEARCH_UNLOCK_BITLOCKER_DEVICE_NOTACCESS,                            //设备无访问权限
        SEARCH_UNLOCK_BITLOCKER_TARGETDEVICE_NOTACCESS,                            //目标设备无访问权限
        SEARCH_UNLOCK_BITLOCKER_KEY_EMPTY,                               //密钥为空
        #endregion
        #endregion

        #region 垃圾清理接口错误码
        /// <summary>
        /// The next seven members are implicit, running 3501 to 3507, with
        /// CARBAGE_CLEAN_ERROR_RESOURCE at 3507.
        /// </summary>
        CARBAGE_CLEAN_ERROR_INIT = 3500,                               // 初始化失败
        CARBAGE_CLEAN_ERROR_BAD_JSON,                           // 无效的 json 数据
        CARBAGE_CLEAN_ERROR_BAD_CMD,                            // 无效的命令码 
        CARBAGE_CLEAN_ERROR_ALREADY_RUN,                        // 扫描已经在运行
        CARBAGE_CLEAN_ERROR_NOT_RUNNING,                        // 检测未在运行
        CARBAGE_CLEAN_ERROR_MODULE_MISMATCH,                    // 模块不匹配
        CARBAGE_CLEAN_ERROR_BAD_DATA,                           // 数据异常
        CARBAGE_CLEAN_ERROR_RESOURCE,
        #endregion

        #region PartitionManager接口错误码
        // 分区调整 - 错误码 (3600~3699)
        PARTITION_MANAGER_ABNORMAL_FILESYSTEM = 3600,                // 提示文件系统异常，自动调用chkdsk修正
        PARTITION_MANAGER_FILESYSTEM_OPERATION_ERROR = 3601,         // 文件系统操作失败
        PARTITION_MANAGER_PARTITION_TABLE_OPERATION_ERROR = 3602,    // 分区表操作失败
        PARTITION_MANAGER_FILE_OPERATION_ERROR = 3603,               // 文件操作失败
        PARTITION_MANAGER_DEVICE_ERROR = 3604,                       // 设备操作失败
        PARTITION_MANAGER_LETTER_OCCUPIED = 3605,                    // 盘符冲突或占用
        PARTITION_MANAGER_BACKUP_ERROR = 3606,                       // 备份还原操作失败
        PARTITION_MANAGER_PARAMETER_MISSING = 3607,                  // 参数缺失
        PARTITION_MANAGER_PARAMETER_INVALID = 3608,                  // 参数缺失或错误
        PARTITION_MANAGER_PARAMETER_CONFLICT = 3609,                 // 分区列表和创建信息冲突
        PARTITION_MANAGER_PARTITION_NOT_ADJACENT = 3610,             // 分区非相邻
        PARTITION_MANAGER_PARTITION_TYPE_INCOMPATIBLE = 3611,        // 分区类型不兼容
        PARTITION_MANAGER_CHKDSK_FAILED = 3612,                      // chkdsk调用失败
        PARTITION_MANAGER_CHKDSK_ERROR_CODE = 3613,                  // chkdsk返回错误码
        PARTITION_MANAGER_FILESYSTEM_NOT_SUPPORTED = 3614,           // 文件系统不支持分区
        PARTITION_MANAGER_RESIZE_MOVE_FS_FAILED = 3615,              // resize/Move文件系统失败
        /// <summary>
        /// According to its comment, this code and the next are raised after a partition was
        /// counted and skipped, not when the whole operation is aborted.
        /// </summary>
        PARTITION_MANAGER_FILESYSTEM_NOT_FORMATTED = 3616,           // 文件系统未格式化（已计算与跳过）
        PARTITION_MANAGER_FILESYSTEM_DAMAGED = 3617,                 // 文件系统已损坏（已计算与跳过）
        PARTITION_MANAGER_UPDATE_PARTITION_TABLE_FAILED = 3618,      // 调用更新分区表接口失败
        PARTITION_MANAGER_CREATE_PARTITION_FAILED = 3619,            // 创建分区失败
        PARTITION_MANAGER_DELETE_PARTITION_FAILED = 3620,            // 删除分区失败
        PARTITION_MANAGER_MODIFY_PARTITION_FAILED = 3621,            // 修改分区失败
        PARTITION_MANAGER_GET_PARTITION_INFO_FAILED = 3622,          // 获取分区信息失败
        PARTITION_MANAGER_ENUM_FILE_FAILED = 3623,                   // 枚举文件失败
        PARTITION_MANAGER_COPY_FILE_FAILED = 3624,                   // 拷贝文件失败
        PARTITION_MANAGER_MOVE_FILE_FAILED = 3625,                   // 移动文件失败
        PARTITION_MANAGER_CREATE_DIRECTORY_FAILED = 3626,            // 创建目录失败
        PARTITION_MANAGER_DELETE_FILE_FAILED = 3627,                 // 删除文件/目录失败
        PARTITION_MANAGER_OPEN_DEVICE_FAILED = 3628,                 // 打开设备失败
        PARTITION_MANAGER_DEVICE_IO_FAILED = 3629,                   // 设备读写失败
        PARTITION_MANAGER_DISMOUNT_VOLUME_FAILED = 3630,             // 卸载卷失败
        PARTITION_MANAGER_GET_SECTOR_SIZE_FAILED = 3631,             // 获取扇区大小失败
        PARTITION_MANAGER_GET_VOLUME_INFO_FAILED = 3632,             // 获取卷信息失败
        PARTITION_MANAGER_BACKUP_FAILED = 3633,                      // 备份失败
        PARTITION_MANAGER_RESTORE_FAILED = 3634,                     // 还原失败
        PARTITION_MANAGER_BACKUP_FILE_NOT_EXIST = 3635,              // 备份文件不存在
        PARTITION_MANAGER_MERGED_PARTITION_EXCEEDS_FILESYSTEM_LIMIT = 3636,  // 合并后分区大小超过文件系统上限
        PARTITION_MANAGER_PARTITION_SIZE_BELOW_MIN_LIMIT = 3637,             // 分区大小低于最小限制
        /// <summary>
        /// An MBR disk holds at most four primary partitions. This is the code for trying to create
        /// a fifth.
        /// </summary>
        PARTITION_MANAGER_MBR_PRIMARY_PARTITION_FULL = 3638,                 // MBR主分区温别已达4个，无法创建新主分区
        PARTITION_MANAGER_LOGICAL_PARTITION_NOT_IN_EXTENDED = 3639,          // MBR逻辑分区需添加不在扩展分区中
        #endregion

        #region 磁盘物理健康度接口错误码 (3800~3899)
        /// <summary>
        /// This range (3800–3811) reuses ideas from other modules, such as "already running" and
        /// "not running", but with its own numbers.
        /// </summary>
        TS_DHT_ERR_PARA_MISSING = 3800,                // 参数缺失
        TS_DHT_ERR_PARA_INVALID = 3801,                // 参数种类无效
        TS_DHT_ERR_GENERAL = 3802,                     // 通用错误
        TS_DHT_ERR_INVALID_ARG = 3803,                 // 无效的参数
        TS_DHT_ERR_NOT_INIT = 3804,                    // 模块未初始化
        /// <summary>
        /// The second half of the test may run only after the first half has reached the stage
        /// named in this comment.
        /// </summary>
        TS_DHT_ERR_STAGE_NOT_REACHED = 3805,           // 应当检测到00 DAM或01 DAM前半测试完成才能执行后半测试
        TS_DHT_ERR_TEST_ALREADY_RUNNING = 3806,        // 检测已在运行
        TS_DHT_ERR_TEST_NOT_RUNNING = 3807,            // 检测未在运行
        TS_DHT_ERR_SMARTCTL_NOT_FOUND = 3808,          // smartctl文件不存在
        TS_DHT_ERR_SMARTCTL_FAILED = 3809,             // smartctl运行错误，无法正常导出检测结果
        TS_DHT_ERR_IO_FAILED = 3810,                   // 设备IO错误
        TS_DHT_ERR_DEVICEOFFLINE = 3811,               // 设备已离线
        #endregion

        #region 分区表修复接口错误码
        // 公共接口相关错误码 (4000-4013)
        PARTITION_REPAIR_INVALID_PARAMETER = 4000,              // 参数无效 
        PARTITION_REPAIR_OPEN_DISK_FAILED = 4001,              // 打开磁盘失败
        PARTITION_REPAIR_GET_DISK_INFO_FAILED = 4002,          // 获取磁盘信息失败
        PARTITION_REPAIR_SET_READ_POSITION_FAILED = 4003,      // 设置读位置失败
        PARTITION_REPAIR_READ_DISK_FAILED = 4004,              // 读取磁盘失败
        PARTITION_REPAIR_SET_WRITE_POSITION_FAILED = 4005,     // 设置写位置失败
        PARTITION_REPAIR_WRITE_DISK_FAILED = 4006,             // 写入磁盘失败
        PARTITION_REPAIR_FLUSH_DISK_FAILED = 4007,             // 刷新磁盘失败
        PARTITION_REPAIR_PLATFORM_NOT_SUPPORTED = 4008,        // 平台不支持
        PARTITION_REPAIR_ACCESS_DENIED = 4009,                 // 权限不足
        PARTITION_REPAIR_LAYOUT_VALIDATION_FAILED = 4010,      // 布局验证失败
        PARTITION_REPAIR_INVALID_REPAIR_PLAN = 4011,           // 无效的修复方案
        PARTITION_REPAIR_SAVE_SNAPSHOT_FAILED = 4012,          // 保存快照失败
        PARTITION_REPAIR_TESTDISK_FAILED = 4013,               // TESTDISK工具执行失败

        // 分区表修复相关错误码 (4014-4020)
        PARTITION_REPAIR_READ_PRIMARY_BOOT_FAILED = 4014,      // 读取主引导记录(MBR)失败
        /// <summary>
        /// "Backup boot record" here means the second copy of the boot record, read or written
        /// separately from the primary copy.
        /// </summary>
        PARTITION_REPAIR_READ_BACKUP_BOOT_FAILED = 4015,       // 读取备份引导记录(MBR)失败
        PARTITION_REPAIR_WRITE_PRIMARY_BOOT_FAILED = 4016,       // 写入主引导记录(MBR)失败
        PARTITION_REPAIR_WRITE_BACKUP_BOOT_FAILED = 4017,      // 写入备份引导记录(MBR)失败
        /// <summary>
        /// The three "test write" codes cover writing the modified data in a trial step, which is
        /// kept separate from the real writes at 4016 and 4017.
        /// </summary>
        PARTITION_REPAIR_WRITE_TEST_INCONSISTENT_DATA_FAILED = 4018,  // 测试写入修改后的数据失败
        PARTITION_REPAIR_WRITE_TEST_PRIMARY_BOOT_FAILED = 4019,       // 测试写入修改后主引导记录(MBR)失败
        PARTITION_REPAIR_WRITE_TEST_BACKUP_BOOT_FAILED = 4020,        // 测试写入修改后备份引导记录(MBR)失败

        // 盘分区初始化错误码 (4021-4026)
        PARTITION_REPAIR_INVALID_VOLUME_PATH = 4021,           // 无效的卷路径
        PARTITION_REPAIR_VOLUME_PREPARE_FAILED = 4022,         // 卷预处理失败
        PARTITION_REPAIR_START_VOLUME_PROCESS_FAILED = 4023,   // 启动卷处理进程失败
        PARTITION_REPAIR_PARTITION_LAYOUT_NOT_FOUND = 4024,    // 未发现可用的分区布局
        PARTITION_REPAIR_ACCESSIBLE_VOLUME_NOT_FOUND = 4025,   // 未找到可访问的现有分区卷
        PARTITION_REPAIR_VOLUME_MAINTENANCE_FAILED = 4026,     // 现有分区卷维护失败

        // 恢复分区相关错误码 (4027-4049)
        PARTITION_REPAIR_TARGET_NOT_FOUND = 4027,              // 未找到目标恢复分区
        PARTITION_REPAIR_NOT_RECOVERY_PARTITION = 4028,        // 目标分区不是Windows恢复分区
        PARTITION_REPAIR_ASSIGN_DRIVE_LETTER_FAILED = 4029,    // 为分区分配驱动器号失败
        PARTITION_REPAIR_WINRE_IMAGE_NOT_FOUND = 4030,         // 未找到WinRE镜像文件
        PARTITION_REPAIR_REAGENTC_NOT_FOUND = 4031,            // 未找到reagentc.exe工具
        PARTITION_REPAIR_REAGENTC_DISABLE_FAILED = 4032,       // reagentc /disable操作失败
        PARTITION_REPAIR_REAGENTC_SETREIMAGE_FAILED = 4033,    // reagentc /setreimage操作失败
        PARTITION_REPAIR_REAGENTC_ENABLE_FAILED = 4034,        // reagentc /enable操作失败
        PARTITION_REPAIR_WINRE_VERIFICATION_FAILED = 4035,     // WinRE可用性验证失败
        PARTITION_REPAIR_XML_CLEANUP_REPAIR_FAILED = 4036,     // 清理或修复WinRE引用时失败
        PARTITION_REPAIR_DRIVE_LETTER_CLEANUP_FAILED = 4037,   // 驱动器号清理失败
        PARTITION_REPAIR_REAGENTC_WAIT_FAILED = 4038,          // reagentc执行等待失败或超时
        PARTITION_REPAIR_INVALID_SERVICE_REQUEST = 4039,       // 服务请求格式无效
        PARTITION_REPAIR_UNSUPPORTED_COMMAND = 4040,           // 不支持的命令类型
        PARTITION_REPAIR_MODULE_BUSY = 4041,                   // 模块忙，有操作正在执行
        PARTITION_REPAIR_NOT_INITIALIZED = 4042,               // 模块未初始化
        PARTITION_REPAIR_INTERNAL_EXCEPTION = 4043,            // 服务端内部异常
        PARTITION_REPAIR_RESPONSE_ALLOCATION_FAILED = 4044,    // 响应内存分配失败
        /// <summary>
        /// The operation keeps going with logging sent to stderr, so this code does not by itself
        /// mean the repair failed.
        /// </summary>
        PARTITION_REPAIR_LOG_INIT_FAILED = 4045,               // 日志初始化失败，已降级使用stderr
        /// <summary>
        /// 4046 and 4047 both ask for a reboot. 4046 follows a critical task failure and the reboot
        /// is required; 4047 follows a non-critical failure and the reboot is recommended.
        /// </summary>
        PARTITION_REPAIR_REBOOT_REQUIRED = 4046,               // 关键任务失败，必须重启
        PARTITION_REPAIR_PARTIAL_FAILURE_REBOOT_REQUIRED = 4047, // 非关键任务失败，建议重启
        PARTITION_REPAIR_TEMP_DRIVE_LETTER_ASSIGN_FAILED = 4048, // 临时驱动器盘符分配失败
        PARTITION_REPAIR_TEMP_DRIVE_LETTER_REMOVE_FAILED = 4049, // 临时驱动器盘符移除失败

        // 分区表引导项服务相关错误码 (4050-4069)
        PARTITION_REPAIR_BOOT_SCHEDULE_FAILED = 4050,          // 计划启动分区表引导任务失败
        PARTITION_REPAIR_BCDEDIT_NOT_FOUND = 4051,             // 未找到bcdedit.exe
        PARTITION_REPAIR_REAGENTC_INFO_FAILED = 4052,          // 查询WinRE状态失败
        PARTITION_REPAIR_BCD_TARGET_INVALID = 4053,            // BCD目标卷或Windows目录不可用
        PARTITION_REPAIR_BCD_BACKUP_SCRIPT_FAILED = 4054,      // BCD备份脚本创建失败
        PARTITION_REPAIR_BCD_UPDATE_FAILED = 4055,             // BCD更新失败
        PARTITION_REPAIR_BCD_ROLLBACK_VERIFICATION_FAILED = 4056, // BCD回滚或验证失败
        PARTITION_REPAIR_WINRE_REGISTRATION_RESTORE_FAILED = 4057, // WinRE注册恢复失败
        PARTITION_REPAIR_BOOT_VOLUME_UNAVAILABLE = 4058,       // 无可访问引导卷
        PARTITION_REPAIR_BOOT_TARGET_INVALID = 4059,           // 引导目标无效
        PARTITION_REPAIR_BOOT_BACKUP_FAILED = 4060,            // 引导备份失败
        PARTITION_REPAIR_BOOT_BCD_REPAIR_FAILED = 4061,        // BCD修复失败
        PARTITION_REPAIR_BOOT_FILES_COPY_FAILED = 4062,        // 引导文件复制失败
        PARTITION_REPAIR_MBR_PBR_REPAIR_FAILED = 4063,         // MBR/PBR修复失败
        /// <summary>
        /// This value is reserved to keep 4050–4069 contiguous. Do not give it a new meaning.
        /// </summary>
        PARTITION_REPAIR_RESERVED_4064 = 4064,                 // 兼容测试预留码
        PARTITION_REPAIR_BOOT_COMMIT_FAILED = 4065,            // 引导提交失败
        PARTITION_REPAIR_BOOT_VERIFICATION_FAILED = 4066,      // 引导验证失败
        PARTITION_REPAIR_BCD_ROLLBACK_FAILED = 4067,           // BCD回滚失败
        PARTITION_REPAIR_BOOT_MOUNT_CLEANUP_FAILED = 4068,     // 临时挂载清理失败
        PARTITION_REPAIR_BOOT_COMMAND_TIMEOUT = 4069,          // 外部命令超时
        #endregion

        #region 磁盘克隆 错误码 10000 ~ 12000
        //磁盘克隆 10000~12000
        RestoreSourceTarget_NotExists = 10001,     // RestoreSource or RestoreTarget not exists，设备或文件不存在
        Restore_Has_BitLock = 10002,               // target disk has bitlocker in system, restore failed
        Process_Kill_Fail = 10090,
        CreateDirectory_Fail = 10091,
        Output_File_Fail = 10092,
        Directory_Vaild_Fail = 10093,
        /// <summary>
        /// The next four members are implicit: Target_Path_Clear_Error is 10095, Soure_Delete_Error
        /// 10096, Create_Symbol_Link_Error 10097, and App_Part_Not_NTFS 10098. 10099 is unused
        /// because Get_Partition_Index_Error is set to 10100.
        /// </summary>
        User_Cancel = 10094,
        Target_Path_Clear_Error,
        Soure_Delete_Error,
        Create_Symbol_Link_Error,
        /// <summary>
        /// Application data moves over a hard link, which needs the partition to be NTFS. This code
        /// reports that it is not.
        /// </summary>
        App_Part_Not_NTFS,//soft【应用程序数据转移时，如果硬链接分区不是NTFS格式】
                          //soft 获取盘符索引获取失败 code=10100
        Get_Partition_Index_Error = 10100,
        /// <summary>
        /// This reports that the disk or partition info used for a retry was null.
        /// </summary>
        Retry_DiskOrPart_Data_Null = 10101, // DiskOrPartInfo 为null
        #endregion

        #region 客户端管道错误码
        /// <summary>
        /// Set by the pipe clients themselves when the helper process gives no usable reply.
        /// </summary>
        SrvTimeOut = 13000,         // 等待回复超时
        RetFormaterror = 13001,     // 回复格式错误
        SrvCrash = 13002,           // 管道断开或服务异常
        CheckBaseLibraryFailed = 13003, // 基础库检查失败
        SendMsgFailed = 13004,      // 发送消息失败
        #endregion

        /// <summary>
        /// Writing a PE image: BitLocker can't be removed here, this PE is not supported now, and
        /// the writing work gave no answer.
        /// </summary>
        UnSupportRemove,
        NotSuportNowPE,
        HaveNoInfoFromPE,
        #region Windows 安装错误码
        /// <summary>
        /// Reported by the Windows deployment process, or set when its image could not be had.
        /// </summary>
        wpeWinUserCancelInstall,    // 用户取消安装
        wpeWinRegisterError,        // 安装失败的故障码前缀
        wpeWinNeedUpdatePeImage,    // PE 映像需要更新
        maliciousSoftwareInterrupt, // 安装被恶意软件中断
        wpeWinDownloadImageFailed,  // Windows 映像下载失败
        #endregion

        #region 克隆页面
        /// <summary>
        /// Set by the clone pages: no disk was listed, or the partition being cloned is gone.
        /// </summary>
        NotFoundDiskInfo = 13100,
        PartInfoChanged,
        /// <summary>
        /// The system clone's file records wait for the system to schedule them (data or system disk).
        /// </summary>
        MSFSCloneChangeMFTRecordWaitTheSsytemSchelduleMessage,
        MSFSCloneOsDiskChangeMFTRecordWaitTheSsytemSchelduleMessage,
        /// <summary>
        /// The system could not be cloned to the disk; its master boot record needs attention.
        /// </summary>
        HD_S_FAILED_TO_CLONE_OS_TO_THE_DISK_OTHER_TIPS_MASTERBOOT,
        /// <summary>
        /// A partition clone ended because the user logged out, or the device library reported it
        /// done.
        /// </summary>
        LogOutSuccess,
        EquipmentLibSuccess,
        /// <summary>
        /// The clone was cut short by an emergency stop.
        /// </summary>
        EMERGENCY_PRESS,
        /// <summary>
        /// Other names the clone pages use for the codes above.
        /// </summary>
        CloneDiskStop = USER_STOP,
        MinMovableSizeError = DISK_SIZE_NOTENOUGH,
        Fail = Failed_Unkonow,
        Migrate_Fail = CLONE_PARTITION,
        REPARIR_BOOT_FAIL = ERROR_REPAIR_BOOT,
        PARTITION_COPY_ERROR = COPY_DATA,
        CLONE_UNDEFINED = ERROR_CLONE_DATA,
        #endregion

        #region 分区恢复与修复错误码
        PARTITION_RESULT_SUCCESS = None,
        用户取消操作 = User_Cancel,
        SCAN_DISK_FAIL = 13200,
        ERROR_INTERSECT_PARTITION,
        ERROR_UNREPAIRABLE_PARTITION_LAYOUT,
        ERROR_SYSTEM_PARTITION_WH_P0ECT_INTERSECT,
        ERROR_PARTITION_UNABLE_LAUNCH_WINDOWS,
        ERROR_DEMO_VERSION_LIMITATION,
        ExistedBitLocked,
        设置共享盘盘符并转移配置文件,
        #endregion
    }
}
