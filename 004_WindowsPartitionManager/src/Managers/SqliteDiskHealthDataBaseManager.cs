/*
 * Keeps two history logs in a local SQLite file, one for disk bad-sector scans and one for disk
 * health tests, plus a table of one stored count per HealthDataType. InitializeDatabase creates
 * the file and both history tables. The count table is created on demand by EnsureRecordData the
 * first time a count is read or written. Each public operation takes _connectionLock, opens a
 * fresh connection from CreateConnection, runs one parameterized statement and disposes the
 * connection. Failures are logged and returned as false, -1, 0 or an empty or partial list rather
 * than thrown. Times are stored as Unix milliseconds, and per-record detail is stored as JSON text
 * that is deserialized again when rows are read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using Newtonsoft.Json;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Models.DiskBadSectorScanDatas;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;

namespace WindowsPartitionManager.Managers
{
    /// <summary>
    /// SQLite 硬盘健康数据库管理器
    /// 负责检测历史记录的存储、查询和管理
    /// </summary>
    public class SqliteDiskHealthDataBaseManager
    {
        /// <summary>
        /// Lazy&lt;T&gt; with its default thread-safety mode builds the single shared instance on
        /// first access. The constructor is public, though, so any separately constructed instance
        /// has its own lock and its calls are not serialized with those made through Instance.
        /// </summary>
        private static readonly Lazy<SqliteDiskHealthDataBaseManager> _instance = new Lazy<SqliteDiskHealthDataBaseManager>(() => new SqliteDiskHealthDataBaseManager());
        public static SqliteDiskHealthDataBaseManager Instance => _instance.Value;

        /// <summary>
        /// Serializes every database operation in this instance. Monitor locks are reentrant on the
        /// same thread, so methods that already hold it can still call CreateConnection and
        /// InsertHealthHistoryData, which lock it again, without deadlocking.
        /// </summary>
        private readonly object _connectionLock = new object();
        private readonly string _databaseName = "disk_health.db";
        /// <summary>
        /// Despite its name this holds an ADO.NET connection string (bare file name plus SQLite
        /// format 3), not a file system path.
        /// </summary>
        private readonly string _databasePath;

        public SqliteDiskHealthDataBaseManager()
        {
            _databasePath = $"Data Source={_databaseName};Version=3;";
        }

        /// <summary>
        /// 初始化数据库
        /// </summary>
        public void InitializeDatabase()
        {
            try
            {
                // The existence check uses the full path under the process's current directory,
                // while connections are opened from the bare file name in the connection string.
                var databaseFile = GetDatabaseFilePath(_databaseName);

                // CreateFile runs only for a missing file, so an existing database and its rows
                // are left in place.
                if (!File.Exists(databaseFile))
                {
                    LogManager.CommonLogger.Info($"数据库文件不存在，开始创建数据库: {databaseFile}");
                    SQLiteConnection.CreateFile(databaseFile);
                    // If the file still is not there after CreateFile, the method returns without
                    // creating tables. Later inserts and selects would then fail and be logged by
                    // their own catch blocks.
                    if (!File.Exists(databaseFile))
                    {
                        LogManager.CommonLogger.Error($"数据库文件创建失败: {databaseFile}");
                        return;
                    }
                    LogManager.CommonLogger.Info($"数据库文件创建成功: {databaseFile}");
                }

                using (var connection = CreateConnection())
                {
                    connection.Open();
                    // The CREATE TABLE IF NOT EXISTS statements make this step repeatable on every
                    // start-up, but an existing table is never altered to match a changed column
                    // list.
                    CreateTables(connection);
                    LogManager.CommonLogger.Info($"SQLite 数据库初始化成功: {_databaseName}");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown, so a caller cannot tell from this method
                // whether initialization succeeded.
                LogManager.CommonLogger.Error($"数据库初始化失败: {ex.Message}");
                LogManager.CommonLogger.Error($"异常堆栈: {ex.StackTrace}");
            }
        }

        /// <summary>
        /// 获取完整的数据库路径
        /// </summary>
        private string GetDatabaseFilePath(string dbName)
        {
            return Path.Combine(Environment.CurrentDirectory, dbName);
        }

        /// <summary>
        /// 添加坏道扫描历史记录
        /// </summary>
        public bool AddBadSectorHistoryData(DiskBadSectorScanHistoryDataModel model)
        {
            // A null model is rejected before any connection is opened. It never reaches the catch
            // block and produces no log entry.
            if (model == null) return false;

            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        // Column order and parameter names must match the bound values below. The
                        // Id column is omitted so that AUTOINCREMENT assigns it.
                        var commandText =
                            "INSERT INTO BadSector_ScanHistory (DiskModelName, SerialNumber, Version, Capacity, FirmwareVersion, TotalBytes, ScanInterval, BadItemCounter, SuccessAsPercent, BadSectorPartsJson, CreateTime) " +
                            "VALUES (@DiskModelName, @SerialNumber, @Version, @Capacity, @FirmwareVersion, @TotalBytes, @ScanInterval, @BadItemCounter, @SuccessAsPercent, @BadSectorPartsJson, @CreateTime)";

                        using (var command = new SQLiteCommand(commandText, connection))
                        {
                            command.Parameters.AddWithValue("@DiskModelName", model.DiskModelName);
                            command.Parameters.AddWithValue("@SerialNumber", model.SerialNumber);
                            command.Parameters.AddWithValue("@Version", model.Version);
                            command.Parameters.AddWithValue("@Capacity", model.Capacity);
                            command.Parameters.AddWithValue("@FirmwareVersion", model.FirmwareVersion);
                            command.Parameters.AddWithValue("@TotalBytes", model.TotalBytes);
                            command.Parameters.AddWithValue("@ScanInterval", model.ScanInterval);
                            // The model's Total_Count is persisted in the BadItemCounter column,
                            // and GetBadSectorHistoryData maps it back the same way.
                            command.Parameters.AddWithValue("@BadItemCounter", model.Total_Count);
                            command.Parameters.AddWithValue("@SuccessAsPercent", model.SuccessAsPercent);
                            command.Parameters.AddWithValue("@BadSectorPartsJson", model.BadSectorPartsJson);
                            // Stored as Unix milliseconds so that ORDER BY CreateTime sorts
                            // chronologically as plain integers.
                            command.Parameters.AddWithValue("@CreateTime", ToUnixTimeMilliseconds(model.Scan_Time));

                            int count = command.ExecuteNonQuery();

                            // Returning inside the using blocks still disposes the command and
                            // connection and releases the lock.
                            if (count <= 0)
                            {
                                LogManager.CommonLogger.Error($"添加坏道扫描历史记录失败 {model.DiskModelName} count:{count}");
                                return false;
                            }
                        }
                    }
                }

                // model.ID is not updated from the inserted row, so this logs whatever Id the
                // caller set.
                LogManager.CommonLogger.Info($"添加坏道扫描历史记录成功 ID: {model.ID}, 磁盘: {model.DiskModelName}");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"添加坏道扫描历史记录失败 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 添加硬盘健康度历史记录
        /// </summary>
        public bool AddHealthHistoryData(DiskHealthTestHistoryModel model)
        {
            if (model == null) return false;

            try
            {
                lock (_connectionLock)
                {
                    // InsertHealthHistoryData takes the same lock again. That is allowed because
                    // the lock is reentrant, and it keeps the whole insert under one hold.
                    int id = InsertHealthHistoryData(model);

                    if (id <= 0)
                    {
                        LogManager.CommonLogger.Error($"添加硬盘健康度历史记录失败 {model.DiskModelName} id:{id}");
                        return false;
                    }
                }

                // The logged ID is the model's own property, not the id returned by the insert
                // above.
                LogManager.CommonLogger.Info($"添加硬盘健康度历史记录成功 ID: {model.ID}, 磁盘: {model.DiskModelName}");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"添加硬盘健康度历史记录失败 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 添加硬盘健康度历史记录(返回自增长ID)
        /// </summary>
        public int AddHealthHistoryDataWithId(DiskHealthTestHistoryModel model)
        {
            // Unlike AddHealthHistoryData, this method reports failure as -1, so callers can tell
            // success from failure and also obtain the new row's key.
            if (model == null) return -1;

            try
            {
                // No lock is taken here because InsertHealthHistoryData locks internally.
                int id = InsertHealthHistoryData(model);

                if (id <= 0)
                {
                    LogManager.CommonLogger.Error($"添加硬盘健康度历史记录失败 {model.DiskModelName} id:{id}");
                    return -1;
                }

                LogManager.CommonLogger.Info($"添加硬盘健康度历史记录成功 ID: {id}, 磁盘: {model.DiskModelName}");
                return id;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"添加硬盘健康度历史记录失败 {ex.Message}");
                return -1;
            }
        }

        /// <summary>
        /// 更新硬盘健康度历史记录
        /// </summary>
        public bool UpdateHealthHistoryData(DiskHealthTestHistoryModel model)
        {
            if (model == null) return false;

            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        // The row is matched only by Id. Every other column is overwritten from
                        // the model, including CreateTime, which affects this row's position in
                        // CreateTime-ordered reads and trims.
                        var commandText =
                            "UPDATE Health_TestHistory SET DiskModelName = @DiskModelName, SerialNumber = @SerialNumber, Version = @Version, Capacity = @Capacity, " +
                            "FirmwareVersion = @FirmwareVersion, TotalBytes = @TotalBytes, HealthXmlJson = @HealthXmlJson, CreateTime = @CreateTime WHERE Id = @Id";

                        using (var command = new SQLiteCommand(commandText, connection))
                        {
                            // Reuses the same parameter set as the insert, so both statements must
                            // keep these parameter names. @Id is the only extra one.
                            AddHealthHistoryParameters(command, model);
                            command.Parameters.AddWithValue("@Id", model.ID);

                            // Zero affected rows means no row has model.ID, for example an unsaved
                            // model whose ID is still 0. That case returns false.
                            if (command.ExecuteNonQuery() <= 0)
                            {
                                LogManager.CommonLogger.Error($"更新硬盘健康度历史记录失败 {model.DiskModelName}");
                                return false;
                            }
                        }
                    }
                }

                LogManager.CommonLogger.Info($"更新硬盘健康度历史记录成功 ID: {model.ID}, 磁盘: {model.DiskModelName}");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"更新硬盘健康度历史记录失败 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 创建坏道扫描和硬盘健康度历史记录表
        /// </summary>
        private void CreateTables(SQLiteConnection connection)
        {
            // The NOT NULL columns make an insert with a null DiskModelName, SerialNumber or
            // ScanInterval fail. That failure surfaces as an exception in the Add methods and is
            // logged there.
            var commandText =
                "CREATE TABLE IF NOT EXISTS BadSector_ScanHistory (" +
                "Id INTEGER PRIMARY KEY AUTOINCREMENT," +
                "DiskModelName TEXT NOT NULL," +
                "SerialNumber TEXT NOT NULL," +
                "Version TEXT," +
                "Capacity TEXT," +
                "FirmwareVersion TEXT," +
                "TotalBytes INTEGER," +
                "ScanInterval INTEGER NOT NULL," +
                "BadItemCounter INTEGER," +
                "SuccessAsPercent REAL," +
                "BadSectorPartsJson TEXT," +
                "CreateTime INTEGER" +
                ");";

            using (var command = new SQLiteCommand(commandText, connection))
            {
                command.ExecuteNonQuery();
            }

            // Mirrors the bad-sector table but has no scan interval, counter or percentage
            // columns. The whole health payload is a single HealthXmlJson text column.
            string text = "CREATE TABLE IF NOT EXISTS Health_TestHistory (Id INTEGER PRIMARY KEY AUTOINCREMENT,DiskModelName TEXT NOT NULL,SerialNumber TEXT NOT NULL,Version TEXT,Capacity TEXT,FirmwareVersion TEXT,TotalBytes INTEGER,HealthXmlJson TEXT,CreateTime INTEGER);";
            using (var command = new SQLiteCommand(text, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 创建硬盘健康度记录表，并确保该类型的记录存在
        /// </summary>
        private void EnsureRecordData(SQLiteConnection connection, HealthDataType dataType)
        {
            // The DataType column has no unique constraint, so the NOT EXISTS guard in the insert
            // below is what keeps a single row per type. Callers run it while holding
            // _connectionLock.
            string text = "CREATE TABLE IF NOT EXISTS Health_DataRecord (Id INTEGER PRIMARY KEY AUTOINCREMENT,DataType INT NOT NULL,Count INT);";
            // The insert selects a row only when no row for this type exists yet. The first call
            // for a type adds (type, 0), and later calls add nothing.
            string commandText = "INSERT INTO Health_DataRecord (DataType, Count) SELECT @DataType, 0 WHERE NOT EXISTS (SELECT 1 FROM Health_DataRecord WHERE DataType = @DataType)";

            using (var command = new SQLiteCommand(text, connection))
            {
                command.ExecuteNonQuery();
            }

            using (var command = new SQLiteCommand(commandText, connection))
            {
                // The enum's name is bound as text, not its numeric value. SQLite's type affinity
                // keeps non-numeric text as text even in an INT column, and every query here binds
                // the same ToString value, so lookups match.
                command.Parameters.AddWithValue("@DataType", dataType.ToString());
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 获取坏道扫描历史记录
        /// </summary>
        public List<DiskBadSectorScanHistoryDataModel> GetBadSectorHistoryData(int takeCount)
        {
            var result = new List<DiskBadSectorScanHistoryDataModel>();
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        // Returns the newest rows first. In SQLite a negative LIMIT means no upper
                        // bound, so takeCount -1 returns every row and 0 returns none.
                        var commandText = "SELECT * FROM BadSector_ScanHistory ORDER BY CreateTime DESC LIMIT @TakeCount";
                        using (var command = new SQLiteCommand(commandText, connection))
                        {
                            command.Parameters.AddWithValue("@TakeCount", takeCount);

                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Each nullable column is read through a null-tolerant helper.
                                    // NULL numbers become 0, NULL text becomes null, and a NULL
                                    // CreateTime becomes the current local time.
                                    var model = new DiskBadSectorScanHistoryDataModel
                                    {
                                        ID = GetInt32Safe(reader, "Id"),
                                        DiskModelName = GetStringSafe(reader, "DiskModelName"),
                                        SerialNumber = GetStringSafe(reader, "SerialNumber"),
                                        Version = GetStringSafe(reader, "Version"),
                                        Capacity = GetStringSafe(reader, "Capacity"),
                                        FirmwareVersion = GetStringSafe(reader, "FirmwareVersion"),
                                        TotalBytes = reader["TotalBytes"] == DBNull.Value ? 0L : System.Convert.ToInt64(reader["TotalBytes"]),
                                        ScanInterval = GetInt32Safe(reader, "ScanInterval"),
                                        Total_Count = GetInt32Safe(reader, "BadItemCounter"),
                                        SuccessAsPercent = GetDoubleSafe(reader, "SuccessAsPercent"),
                                        BadSectorPartsJson = GetStringSafe(reader, "BadSectorPartsJson"),
                                        Scan_Time = FromUnixTimeMilliseconds(reader["CreateTime"])
                                    };

                                    // The detail collection is rebuilt from the stored JSON text.
                                    // Blank or malformed JSON yields an empty collection, so one
                                    // bad row does not stop the read.
                                    model.BadSector_Scan_PartDatas = DeserializeBadSectorPartDatas(model.BadSectorPartsJson);

                                    result.Add(model);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows added before the exception stay in the list, so a failure part-way returns
                // a partial result instead of an empty one.
                LogManager.CommonLogger.Error($"获取坏道扫描历史记录失败 {ex.Message}");
            }

            return result;
        }

        /// <summary>
        /// 获取硬盘健康度历史记录
        /// </summary>
        public List<DiskHealthTestHistoryModel> GetHealthHistoryData(int takeCount)
        {
            var result = new List<DiskHealthTestHistoryModel>();
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        // Same newest-first ordering and negative-LIMIT behaviour as the
                        // bad-sector read.
                        var commandText = "SELECT * FROM Health_TestHistory ORDER BY CreateTime DESC LIMIT @TakeCount";
                        using (var command = new SQLiteCommand(commandText, connection))
                        {
                            command.Parameters.AddWithValue("@TakeCount", takeCount);

                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var model = new DiskHealthTestHistoryModel
                                    {
                                        ID = GetInt32Safe(reader, "Id"),
                                        DiskModelName = GetStringSafe(reader, "DiskModelName"),
                                        SerialNumber = GetStringSafe(reader, "SerialNumber"),
                                        Version = GetStringSafe(reader, "Version"),
                                        Capacity = GetStringSafe(reader, "Capacity"),
                                        FirmwareVersion = GetStringSafe(reader, "FirmwareVersion"),
                                        TotalBytes = reader["TotalBytes"] == DBNull.Value ? 0L : System.Convert.ToInt64(reader["TotalBytes"]),
                                        HealthXmlJson = GetStringSafe(reader, "HealthXmlJson"),
                                        Test_Time = FromUnixTimeMilliseconds(reader["CreateTime"])
                                    };

                                    // Blank or malformed JSON gives an empty
                                    // DiskHealthTestHistoryDataModel instead of an exception.
                                    model.Disk_HealthTest_Datas = DeserializeHealthTestDatas(model.HealthXmlJson);

                                    result.Add(model);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"获取硬盘健康度历史记录失败 {ex.Message}");
            }

            return result;
        }

        /// <summary>
        /// 获取硬盘健康度记录数据
        /// </summary>
        public int GetRecordData(HealthDataType dataType)
        {
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();
                        // Creates the table and the zero row for this type if needed, so a type
                        // never written before reads back 0 rather than finding no row.
                        EnsureRecordData(connection, dataType);

                        var commandText = "SELECT Count FROM Health_DataRecord WHERE DataType = @DataType";
                        using (var command = new SQLiteCommand(commandText, connection))
                        {
                            command.Parameters.AddWithValue("@DataType", dataType.ToString());

                            using (var reader = command.ExecuteReader())
                            {
                                // Only the first matching row is read. EnsureRecordData keeps
                                // there from being more than one per type.
                                if (reader.Read())
                                {
                                    return GetInt32Safe(reader, "Count");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"获取硬盘健康度记录数据失败 {ex.Message}");
            }

            // Reached only after an exception or when no row is found, so 0 stands both for a
            // genuine zero count and for a failed read.
            return 0;
        }

        /// <summary>
        /// 更新硬盘健康度记录数据
        /// </summary>
        public bool UpdateRecordData(HealthDataRecordModel model)
        {
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();
                        // Guarantees the row exists so the UPDATE below affects exactly one row.
                        // Without it, the first update for a new type would match nothing and
                        // return false. A null model throws here and is logged as a failure by the
                        // catch block.
                        EnsureRecordData(connection, model.Data_Type);

                        var commandText = "UPDATE Health_DataRecord SET Count = @Count WHERE DataType = @DataType";
                        using (var command = new SQLiteCommand(commandText, connection))
                        {
                            // The model's Max_Count is what gets stored in the Count column and
                            // later returned by GetRecordData.
                            command.Parameters.AddWithValue("@Count", model.Max_Count);
                            command.Parameters.AddWithValue("@DataType", model.Data_Type.ToString());

                            if (command.ExecuteNonQuery() <= 0)
                            {
                                LogManager.CommonLogger.Error($"更新硬盘健康度记录数据失败");
                                return false;
                            }
                        }
                    }
                }

                LogManager.CommonLogger.Debug($"更新硬盘健康度记录数据成功");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"更新硬盘健康度记录数据失败 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 自动删除坏道扫描历史记录-删除超出最大数量的记录
        /// </summary>
        public bool DeleteBadSectorHistoryDataOutOfMaxCount(int arg_count)
        {
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        // Keeps the arg_count newest rows by CreateTime and deletes the rest. For
                        // example, with 12 rows and arg_count 10, the two oldest are deleted and
                        // the method returns true. When rows share the CreateTime at the cut-off,
                        // SQLite chooses which of them survive.
                        var disk_id_list_command_text = "DELETE FROM BadSector_ScanHistory WHERE Id NOT IN (SELECT Id FROM BadSector_ScanHistory ORDER BY CreateTime DESC LIMIT @MaxCount)";
                        using (var command = new SQLiteCommand(disk_id_list_command_text, connection))
                        {
                            command.Parameters.AddWithValue("@MaxCount", arg_count);
                            int count = command.ExecuteNonQuery();
                            // The method also returns false when nothing needed deleting. That
                            // happens when the table holds arg_count rows or fewer, or when
                            // arg_count is negative, which removes the limit.
                            if (count <= 0)
                            {
                                LogManager.CommonLogger.Error($"删除无效数据条目,个数为0 {count}");
                                return false;
                            }
                            LogManager.CommonLogger.Debug($"删除所有坏道扫描历史记录，个数为 {count}");
                        }
                    }

                }

                LogManager.CommonLogger.Debug($"删除坏道扫描历史记录-删除超出最大数量的记录成功");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"删除坏道扫描历史记录 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 自动删除硬盘健康度历史记录-删除超出最大数量的记录
        /// </summary>
        public bool DeleteHealthHistoryDataOutOfMaxCount(int arg_count)
        {
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        // Same keep-newest trim as the bad-sector version, applied to health
                        // history. For example, arg_count 5 over 7 rows removes the 2 oldest.
                        var disk_id_list_command_text = "DELETE FROM Health_TestHistory WHERE Id NOT IN (SELECT Id FROM Health_TestHistory ORDER BY CreateTime DESC LIMIT @MaxCount)";
                        using (var command = new SQLiteCommand(disk_id_list_command_text, connection))
                        {
                            command.Parameters.AddWithValue("@MaxCount", arg_count);
                            int count = command.ExecuteNonQuery();
                            if (count <= 0)
                            {
                                LogManager.CommonLogger.Error($"删除无效数据条目,个数为0 {count}");
                                return false;
                            }
                            LogManager.CommonLogger.Debug($"删除所有硬盘健康度历史记录，个数为 {count}");
                        }
                    }

                }

                LogManager.CommonLogger.Debug($"删除硬盘健康度历史记录-删除超出最大数量的记录成功");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"删除硬盘健康度历史记录 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 删除所有坏道扫描历史记录
        /// </summary>
        public bool DeleteAllBadSectorHistoryData()
        {
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        // Clears the table's rows but not its AUTOINCREMENT sequence, so ids of
                        // later inserts continue from the previous highest value.
                        var disk_id_list_command_text = "DELETE FROM BadSector_ScanHistory";
                        using (var command = new SQLiteCommand(disk_id_list_command_text, connection))
                        {
                            int count = command.ExecuteNonQuery();
                            // An already empty table deletes 0 rows, so this returns false even
                            // though the table ends up empty.
                            if (count <= 0)
                            {
                                LogManager.CommonLogger.Error($"删除无效数据条目,个数为0 {count}");
                                return false;
                            }
                            LogManager.CommonLogger.Debug($"删除所有坏道扫描历史记录，个数为 {count}");
                        }
                    }

                }

                LogManager.CommonLogger.Debug($"删除所有坏道扫描历史记录成功");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"删除坏道扫描历史记录 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 按 ID 删除坏道扫描历史记录
        /// </summary>
        public bool DeleteBadSectorHistoryDataById(int id)
        {
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        var disk_id_list_command_text = "DELETE FROM BadSector_ScanHistory WHERE Id = @Id";
                        using (var command = new SQLiteCommand(disk_id_list_command_text, connection))
                        {
                            command.Parameters.AddWithValue("@Id", id);
                            // Returns false when no row has this id, including ids already
                            // deleted.
                            if (command.ExecuteNonQuery() <= 0)
                            {
                                LogManager.CommonLogger.Error($"删除无效数据条目,个数为0 id:{id}");
                                return false;
                            }
                            LogManager.CommonLogger.Debug($"删除所有坏道扫描历史记录，id:{id}");
                        }
                    }

                }

                LogManager.CommonLogger.Debug($"删除坏道扫描历史记录-删除超出最大数量的记录成功");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"删除坏道扫描历史记录 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 删除所有硬盘健康度历史记录
        /// </summary>
        public bool DeleteAllHealthHistoryData()
        {
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        var disk_id_list_command_text = "DELETE FROM Health_TestHistory";
                        using (var command = new SQLiteCommand(disk_id_list_command_text, connection))
                        {
                            // As with the bad-sector table, an empty table yields 0 and therefore
                            // false.
                            int count = command.ExecuteNonQuery();
                            if (count <= 0)
                            {
                                LogManager.CommonLogger.Error($"删除无效数据条目,个数为0 {count}");
                                return false;
                            }
                            LogManager.CommonLogger.Debug($"删除所有硬盘健康度历史记录，个数为 {count}");
                            // This returns from inside the using blocks, which still dispose the
                            // command and connection and release the lock.
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"删除硬盘健康度历史记录 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 按 ID 删除硬盘健康度历史记录
        /// </summary>
        public bool DeleteHealthHistoryDataById(int id)
        {
            try
            {
                lock (_connectionLock)
                {
                    using (var connection = CreateConnection())
                    {
                        connection.Open();

                        var disk_id_list_command_text = "DELETE FROM Health_TestHistory WHERE Id = @Id";
                        using (var command = new SQLiteCommand(disk_id_list_command_text, connection))
                        {
                            command.Parameters.AddWithValue("@Id", id);
                            // Zero affected rows, meaning the id is not present, is reported as
                            // false.
                            if (command.ExecuteNonQuery() <= 0)
                            {
                                LogManager.CommonLogger.Error($"删除无效数据条目,个数为0 id:{id}");
                                return false;
                            }
                            LogManager.CommonLogger.Debug($"删除所有硬盘健康度历史记录，id:{id}");
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"删除硬盘健康度历史记录 {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 创建数据库连接
        /// </summary>
        private SQLiteConnection CreateConnection()
        {
            // Returns a new, unopened connection on each call. Callers must Open it and own its
            // disposal, which every caller does through a using block.
            lock (_connectionLock)
            {
                return new SQLiteConnection(_databasePath);
            }
        }

        /// <summary>
        /// 检查表是否存在
        /// </summary>
        private bool TableExists(string connStr, string tableName)
        {
            // Opens its own connection from the connection string passed in, independent of
            // _connectionLock and _databasePath.
            using (var connection = new SQLiteConnection(connStr))
            {
                connection.Open();
                // sqlite_master lists schema objects, so a count above 0 for type 'table' with
                // this name means the table exists.
                var commandText = "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name=@TableName";
                using (var command = new SQLiteCommand(commandText, connection))
                {
                    command.Parameters.AddWithValue("@TableName", tableName);
                    var count = System.Convert.ToInt64(command.ExecuteScalar());
                    return count > 0;
                }
            }
        }

        /// <summary>
        /// 添加硬盘健康度历史记录的参数
        /// </summary>
        private void AddHealthHistoryParameters(SQLiteCommand command, DiskHealthTestHistoryModel arg_business)
        {
            // Binds the eight columns shared by the health INSERT and UPDATE statements. Any
            // renamed parameter must change in both statements.
            command.Parameters.AddWithValue("@DiskModelName", arg_business.DiskModelName);
            command.Parameters.AddWithValue("@SerialNumber", arg_business.SerialNumber);
            command.Parameters.AddWithValue("@Version", arg_business.Version);
            command.Parameters.AddWithValue("@Capacity", arg_business.Capacity);
            command.Parameters.AddWithValue("@FirmwareVersion", arg_business.FirmwareVersion);
            command.Parameters.AddWithValue("@TotalBytes", arg_business.TotalBytes);
            command.Parameters.AddWithValue("@HealthXmlJson", arg_business.HealthXmlJson);
            command.Parameters.AddWithValue("@CreateTime", ToUnixTimeMilliseconds(arg_business.Test_Time));
        }

        /// <summary>
        /// 插入硬盘健康度历史记录，返回自增长ID，失败返回 -1
        /// </summary>
        private int InsertHealthHistoryData(DiskHealthTestHistoryModel model)
        {
            // Wraps the insert in the lock so that both public callers serialize against the other
            // operations, whether or not they already hold it.
            lock (_connectionLock)
            {
                using (var connection = CreateConnection())
                {
                    connection.Open();

                    var commandText =
                        "INSERT INTO Health_TestHistory (DiskModelName, SerialNumber, Version, Capacity, FirmwareVersion, TotalBytes, HealthXmlJson, CreateTime) " +
                        "VALUES (@DiskModelName, @SerialNumber, @Version, @Capacity, @FirmwareVersion, @TotalBytes, @HealthXmlJson, @CreateTime)";

                    using (var command = new SQLiteCommand(commandText, connection))
                    {
                        AddHealthHistoryParameters(command, model);

                        // Zero affected rows is reported as -1 before any row id is read.
                        if (command.ExecuteNonQuery() <= 0)
                        {
                            return -1;
                        }
                    }

                    // LastInsertRowId belongs to this connection, so it must be read here, before
                    // the connection is disposed. On another connection it would not reflect this
                    // insert.
                    return (int)connection.LastInsertRowId;
                }
            }
        }

        /// <summary>
        /// 反序列化坏道扫描数据
        /// </summary>
        private ObservableCollection<BadSectorScanPartDataModel> DeserializeBadSectorPartDatas(string json)
        {
            try
            {
                // A null, empty or whitespace-only string returns an empty collection without
                // calling the JSON parser.
                if (string.IsNullOrWhiteSpace(json)) return new ObservableCollection<BadSectorScanPartDataModel>();
                // Newtonsoft returns null for the literal JSON text null, so this path can still
                // return null rather than an empty collection.
                return JsonConvert.DeserializeObject<ObservableCollection<BadSectorScanPartDataModel>>(json);
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"反序列化坏道扫描数据失败 {ex.Message}");
                return new ObservableCollection<BadSectorScanPartDataModel>();
            }
        }

        /// <summary>
        /// 反序列化健康度检测数据
        /// </summary>
        private DiskHealthTestHistoryDataModel DeserializeHealthTestDatas(string json)
        {
            try
            {
                // A null, empty or whitespace-only string returns a default-constructed model
                // without calling the JSON parser.
                if (string.IsNullOrWhiteSpace(json)) return new DiskHealthTestHistoryDataModel();
                return JsonConvert.DeserializeObject<DiskHealthTestHistoryDataModel>(json);
            }
            catch (Exception ex)
            {
                LogManager.CommonLogger.Error($"反序列化硬盘健康度检测数据失败 {ex.Message}");
                return new DiskHealthTestHistoryDataModel();
            }
        }

        /// <summary>
        /// 将 DateTime 转换为 Unix 时间戳（毫秒）
        /// </summary>
        private long ToUnixTimeMilliseconds(DateTime dateTime)
        {
            // DateTime ticks are 100 ns, so dividing the tick difference by 10000 gives
            // milliseconds, truncated toward zero. For example, 15000 ticks after the epoch is 1.5
            // ms and becomes 1. A DateTime of Unspecified kind is treated as local time by
            // ToUniversalTime.
            return (dateTime.ToUniversalTime().Ticks - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks) / 10000;
        }

        /// <summary>
        /// 将 Unix 时间戳转换为 DateTime
        /// </summary>
        private DateTime FromUnixTimeMilliseconds(object arg_x_ms)
        {
            // A NULL CreateTime turns into the time of the read, so such rows appear newly made
            // when shown, although their stored sort position is unchanged.
            if (arg_x_ms == null || System.Convert.DBNull.Equals(arg_x_ms))
            {
                return DateTime.Now;
            }
            // The inverse of ToUnixTimeMilliseconds. For example, 1000 becomes 1970-01-01 00:00:01
            // UTC, which is then converted to local time. Sub-millisecond precision lost on write
            // is not recovered.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(System.Convert.ToDouble(arg_x_ms)).ToLocalTime();
        }

        /// <summary>
        /// 从 SQLiteDataReader 安全读取 INTEGER 字段，DBNull 或空时返回 0。
        /// 防止 corruption 后数据库中存在 NULL 值导致强转异常。
        /// </summary>
        private int GetInt32Safe(SQLiteDataReader reader, string columnName)
        {
            // GetOrdinal throws for a column name absent from the result set. That exception ends
            // the read and is caught by the calling method.
            int num = reader.GetOrdinal(columnName);
            if (reader.GetValue(num) == null || System.Convert.DBNull.Equals(reader.GetValue(num)))
            {
                return 0;
            }
            // Convert.ToInt32 throws OverflowException for stored values outside the int range,
            // and that exception ends the calling read through its catch block.
            return System.Convert.ToInt32(reader.GetValue(num));
        }

        /// <summary>
        /// 从 SQLiteDataReader 安全读取 REAL 字段，DBNull 或空时返回 0.0。
        /// </summary>
        private double GetDoubleSafe(SQLiteDataReader reader, string columnName)
        {
            int num = reader.GetOrdinal(columnName);
            if (reader.GetValue(num) == null || System.Convert.DBNull.Equals(reader.GetValue(num)))
            {
                return 0.0;
            }
            return System.Convert.ToDouble(reader.GetValue(num));
        }

        /// <summary>
        /// 从 SQLiteDataReader 安全获取字符串字段，DBNull 或空时返回 null。
        /// 防止 corruption 后数据库中存在 NULL 值导致 reader.GetString() 抛出异常。
        /// </summary>
        private string GetStringSafe(SQLiteDataReader reader, string columnName)
        {
            int num = reader.GetOrdinal(columnName);
            if (reader.GetValue(num) == null || System.Convert.DBNull.Equals(reader.GetValue(num)))
            {
                return null;
            }
            // Convert.ToString also turns numeric values stored in a text column into their string
            // form instead of failing.
            return System.Convert.ToString(reader.GetValue(num));
        }

        /// <summary>
        /// 从 SQLiteDataReader 安全读取 INTEGER 字段为 bool（&gt; 0 视为 true）。
        /// </summary>
        private bool GetBooleanSafe(SQLiteDataReader reader, string columnName)
        {
            var index = reader.GetOrdinal(columnName);
            if (reader.GetValue(index) == null || System.Convert.DBNull.Equals(reader.GetValue(index)))
                return false;
            // Any positive stored integer reads as true. For example, 1 and 5 give true, while 0
            // and -1 give false.
            return System.Convert.ToInt64(reader.GetValue(index)) > 0L;
        }
    }
}
