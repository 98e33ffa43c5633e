/*
 * Keeps a SQLite cache of folder and file listings in a file under the user's temp folder, written
 * in batches and read back one parent folder at a time. The constructor creates the folder, the
 * file and the tables, then opens one connection that every method uses. InsertBatchAsync opens a
 * transaction on that connection if none is active and adds a row for each folder and file, tagged
 * with the parent path in forward-slash form; SqliteAddDataInit or SuccessStop later commits it.
 * The read methods return the rows whose parent_path equals the given string. DeleteDatabase
 * closes the connection and removes the file, retrying until it is gone.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Managers {
    public class SqliteDataBaseManager {
        /// <summary>
        /// Callbacks added through EnqueueTask; in this class they are only removed, without being
        /// run, when DeleteDatabase drains the queue.
        /// </summary>
        private readonly ConcurrentQueue<Func<Task>> _taskQueue;
        /// <summary>
        /// Lazy builds the shared manager on first access to Instance, and that first access opens
        /// the database. The constructor is public, so other instances with their own connections
        /// to the same file can still be made.
        /// </summary>
        private static readonly Lazy<SqliteDataBaseManager> _instance = new Lazy<SqliteDataBaseManager>(() => new SqliteDataBaseManager());

        private readonly string _dbPath;
        private readonly string _connectionString;
        private SQLiteConnection _connection;
        /// <summary>
        /// The open batch transaction, or null; it is set by InsertDirsAndFilesAsync and cleared by
        /// CommitTransaction or DeleteDatabase.
        /// </summary>
        private SQLiteTransaction _transaction;
        
        /// <summary>
        /// True from the moment a batch transaction is begun until it is committed or the database
        /// is deleted; it alone decides whether a new transaction is started.
        /// </summary>
        private bool _isTransactionActive = false;
        private bool _isTaskRunning = false;
        public bool _isdone = false;
        public bool IsExcuteFinish { get; private set; } = true;
        /// <summary>
        /// Gates InsertBatchAsync: while this is false, a batch call returns without writing
        /// anything.
        /// </summary>
        public bool IsRunFinish { get; private set; } = true;

        public static SqliteDataBaseManager Instance => _instance.Value;
        public SqliteDataBaseManager() {
            _taskQueue = new ConcurrentQueue<Func<Task>>();

            // The temp path already ends in a separator, so the result holds a doubled backslash
            // before "db", which Windows path handling accepts.
            _dbPath = $"{Path.GetTempPath()}\\db\\TSPreviewOS.dir".Trim();
            _connectionString = $"Data Source={_dbPath}";
            InitializeDatabase();
        }

        private void InitializeDatabase() {
            if (!Directory.Exists(Path.GetDirectoryName(_dbPath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(_dbPath));
            }

            // 检查数据库文件是否存在，如果不存在则创建
            if (!File.Exists(_dbPath)) {
                // An existing file is kept as it is, so rows from an earlier run stay in the cache
                // until DeleteDatabase removes the file.
                SQLiteConnection.CreateFile(_dbPath);
            }

            // 建立连接
            _connection = new SQLiteConnection(_connectionString);
            _connection.Open();

            // 查询现有的表
            var queryTableSql = "SELECT name FROM sqlite_master WHERE type='table'";
            // Both flags start false and are set only by an exact, case-sensitive match on a name
            // returned from sqlite_master.
            var dirTableExists = false;
            var fileTableExists = false;

            using (var command = new SQLiteCommand(queryTableSql, _connection)) {
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var tableName = reader.GetString(0);
                        if (tableName == "dir")
                            dirTableExists = true;
                        if (tableName == "file")
                            fileTableExists = true;
                    }
                }
            }

            // 建立dir表
            if (!dirTableExists) {
                // name and parent_path together form the primary key, so INSERT OR IGNORE keeps only
                // the first folder with a given name under the same parent.
                var createDirTableSql = "CREATE TABLE dir (" +
                                        "name TEXT," +
                                        "path TEXT," +
                                        "fullname TEXT," +
                                        "modification_time DATETIME," +
                                        "creation_time DATETIME," +
                                        "access_time DATETIME," +
                                        "parent_path TEXT," +
                                        "PRIMARY KEY(name, parent_path))";
                using (var createCommand = new SQLiteCommand(createDirTableSql, _connection)) {
                    createCommand.ExecuteNonQuery();
                }

                // 建立文件表
                var createFileTableSql = "CREATE TABLE file (" +
                                         "id INTEGER PRIMARY KEY," +
                                         "name TEXT," +
                                         "path TEXT," +
                                         "fullname TEXT," +
                                         "modification_time DATETIME," +
                                         "creation_time DATETIME," +
                                         "access_time DATETIME," +
                                         "size TEXT," +
                                         "parent_path TEXT," +
                                         "FOREIGN KEY(parent_path) REFERENCES dir(path))"; // 直接在表格定义中添加外键约束
                // The file table is made only inside the check for a missing dir table, so on a
                // new database the two tables are created together.
                using (var createCommand = new SQLiteCommand(createFileTableSql, _connection)) {
                    createCommand.ExecuteNonQuery();
                }
            }
        }

        // 别手动调用这个方法
        private string GetSqlitePath(string path) {
            // Turns backslashes into forward slashes, e.g. "C:\data\a" becomes "C:/data/a";
            // parent_path is always stored in this form.
            return path.Replace('\\', '/');
        }

        /// <summary>
        /// A null callback is rejected here, so the queue never holds null entries.
        /// </summary>
        public void EnqueueTask(Func<Task> asyncCallback) {
            if (asyncCallback == null) {
                throw new ArgumentNullException(nameof(asyncCallback));
            }

            _taskQueue.Enqueue(asyncCallback);
        }

        /// <summary>
        /// Commits any pending batch before closing, so rows written since the last commit are
        /// kept. A second call finds the connection null and does nothing.
        /// </summary>
        public void SuccessStop() {
            if (_connection != null) {
                CommitTransaction();
                _connection?.Close();
                _connection?.Dispose();
                _connection = null;
            }
        }

        /// <summary>
        /// This commits any open transaction and clears the transaction flag so the next
        /// InsertBatchAsync begins a fresh transaction.
        /// </summary>
        public void SqliteAddDataInit() {
            CommitTransaction();
            _isTransactionActive = false;
            _isTaskRunning = false;
        }

        /// <summary>
        /// The flag is cleared even when there was no transaction to commit.
        /// </summary>
        private void CommitTransaction() {
            if (_transaction != null) {
                _transaction.Commit();
                _transaction.Dispose();
                _transaction = null;
            }
            _isTransactionActive = false;
        }

        /// <summary>
        /// Dirs are written before files, each awaited in turn on the shared connection. Example:
        /// two dirs and three files make five INSERT statements, all within the transaction that
        /// InsertDirsAndFilesAsync began or found already open. Nothing is committed here; the rows
        /// stay pending until SqliteAddDataInit or SuccessStop commits.
        /// </summary>
        public async Task InsertBatchAsync(List<PreviewDirInfo> dirs, List<PreviewFileInfo> files, string current_path) {
            // 当上一个队列运行结束时，就响应下一个队列请求
            if (IsRunFinish) {
                IsExcuteFinish = false;
                await InsertDirsAndFilesAsync();

                foreach (var dir in dirs) {
                    await InsertDirAsync(dir, current_path, _connection, _transaction);
                }

                foreach (var file in files) {
                    await InsertFileAsync(file, current_path, _connection, _transaction);
                }
            }
        }

        /// <summary>
        /// There is no await in the body, so it runs to completion before returning and the
        /// caller's await resumes at once.
        /// </summary>
        private async Task InsertDirsAndFilesAsync() {
            // The flag, not _transaction, decides whether a new transaction is begun.
            // SqliteAddDataInit commits the open one before it clears the flag, so at most one is
            // open.
            if (!_isTransactionActive) {
                _transaction = _connection.BeginTransaction();
                _isTransactionActive = true;
            }
        }

        /// <summary>
        /// The parent path is converted on every call, so callers may pass either slash style.
        /// Times are stored as round-trip ("o") text. A folder whose name and converted parent path
        /// are already present is skipped by INSERT OR IGNORE.
        /// </summary>
        private async Task InsertDirAsync(PreviewDirInfo dir, string current_path, SQLiteConnection connection, SQLiteTransaction transaction) {
            current_path = GetSqlitePath(current_path);
            var dirInsertQuery = "INSERT OR IGNORE INTO dir (name, path, fullname, modification_time, creation_time, access_time, parent_path) " +
                "VALUES (@name, @path, @fullname, @modification_time, @creation_time, @access_time, @parent_path)";
            using (var command = new SQLiteCommand(dirInsertQuery, connection)) {
                command.Parameters.AddWithValue("@name", dir.Name);
                command.Parameters.AddWithValue("@path", dir.Path);
                command.Parameters.AddWithValue("@fullname", dir.FullName);
                command.Parameters.AddWithValue("@modification_time", dir.ModificationTime.ToString("o"));
                command.Parameters.AddWithValue("@creation_time", dir.CreationTime.ToString("o"));
                command.Parameters.AddWithValue("@access_time", dir.AccessTime.ToString("o"));
                command.Parameters.AddWithValue("@parent_path", current_path); // 将路径转换为正斜杠格式

                await command.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// The id column is not supplied, so SQLite assigns the next rowid. No other column is
        /// unique, so inserting the same file twice adds a second row.
        /// </summary>
        private async Task InsertFileAsync(PreviewFileInfo file, string current_path, SQLiteConnection connection, SQLiteTransaction transaction) {
            current_path = GetSqlitePath(current_path);
            var fileInsertQuery = "INSERT OR IGNORE INTO file (name, path, fullname, modification_time, creation_time, access_time, size, parent_path) " +
                "VALUES (@name, @path, @fullname, @modification_time, @creation_time, @access_time ,@size ,@parent_path)";

            using (var command = new SQLiteCommand(fileInsertQuery, connection)) {
                command.Parameters.AddWithValue("@name", file.Name);
                command.Parameters.AddWithValue("@path", file.Path);
                command.Parameters.AddWithValue("@fullname", file.FullName);
                command.Parameters.AddWithValue("@modification_time", file.ModificationTime.ToString("o"));
                command.Parameters.AddWithValue("@creation_time", file.CreationTime.ToString("o"));
                command.Parameters.AddWithValue("@access_time", file.AccessTime.ToString("o"));
                command.Parameters.AddWithValue("@parent_path", current_path); // 将路径转换为正斜杠格式
                // Size is bound as given but lands in a TEXT column, so InsertFileAsync's numbers
                // come back as strings and InDatabaseFilesTableReadData parses them.
                command.Parameters.AddWithValue("@size", file.Size);

                await command.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// Builds a PreviewDirInfo for each dir row whose stored parent path matches, reading
        /// columns by position in the SELECT order.
        /// </summary>
        public List<PreviewDirInfo> InDatabaseDirsTableReadData(string cuurent_path) {
            var dirs = new List<PreviewDirInfo>();

            try {
                // 读取dir表的数据
                var selectDirSql = "SELECT name, path, fullname, modification_time, creation_time, access_time " +
                    "FROM dir " +
                    "WHERE parent_path = @parent_path";
                using (var command = new SQLiteCommand(selectDirSql, _connection)) {
                    // The argument is compared as given, without slash conversion, so it only
                    // matches when it already uses forward slashes, e.g. "C:/data/a" and not
                    // "C:\data\a".
                    command.Parameters.AddWithValue("@parent_path", cuurent_path);
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var name = reader.GetString(0);
                            var path = reader.GetString(1);
                            var fullname = reader.GetString(2);
                            // The times were written as round-trip text, and the reader parses
                            // them back into DateTime values.
                            var modificationTime = reader.GetDateTime(3);
                            var creationTime = reader.GetDateTime(4);
                            var accessTime = reader.GetDateTime(5);

                            var preview_info = new PreviewDirInfo {
                                Name = name,
                                ModificationTime = modificationTime,
                                CreationTime = creationTime,
                                AccessTime = accessTime,
                                FullName = fullname,
                                Path = path
                            };

                            dirs.Add(preview_info);
                        }
                    }
                }
            }
            catch (Exception e) {
                // Any failure, such as a closed connection, is printed and the rows read before it
                // are still returned, so an empty list can mean either no children or an error.
                Console.WriteLine(e.ToString());
            }
            return dirs;
        }

        /// <summary>
        /// Same lookup as the dir reader, applied to the file table, plus the size column.
        /// </summary>
        public List<PreviewFileInfo> InDatabaseFilesTableReadData(string cuurent_path) {
            var dirs = new List<PreviewFileInfo>();

            try {
                // 读取file表的数据
                var selectDirSql = "SELECT  name, path, fullname, modification_time, creation_time, access_time, size " +
                    "FROM file " +
                    "WHERE parent_path = @parent_path";
                using (var command = new SQLiteCommand(selectDirSql, _connection)) {
                    command.Parameters.AddWithValue("@parent_path", cuurent_path);
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var name = reader.GetString(0);
                            var path = reader.GetString(1);
                            var fullname = reader.GetString(2);
                            var modificationTime = reader.GetDateTime(3);
                            var creationTime = reader.GetDateTime(4);
                            var accessTime = reader.GetDateTime(5);

                            long size = 0; // 如果字段允许为空，需要处理可能的空值
                            // A NULL size becomes an empty string. TryParse then fails and size
                            // stays 0; "1024" gives 1024, and any text that is not a whole number
                            // also gives 0.
                            var sizeString = reader.IsDBNull(6) == false ? reader.GetString(6) : "";
                            if (long.TryParse(sizeString, out var previous_result))
                                size = previous_result;

                            var preview_info = new PreviewFileInfo {
                                Name = name,
                                ModificationTime = modificationTime,
                                CreationTime = creationTime,
                                AccessTime = accessTime,
                                FullName = fullname,
                                Path = path,
                                Size = size
                            };

                            dirs.Add(preview_info);
                        }
                    }
                }
            }
            catch (Exception e) {
                // As in the dir reader, the partial list is returned after the error is printed.
                Console.WriteLine(e.ToString());
            }
            return dirs;
        }


        /// <summary>
        /// Drains the queue, resets the batch flags, closes the connection and deletes the file.
        /// The pending transaction is dropped rather than committed, so unsaved rows are lost.
        /// </summary>
        public bool DeleteDatabase() {
            try {
                // Enumerating a ConcurrentQueue walks a snapshot, so this dequeues once for each
                // item present when the loop began.
                foreach (var a in _taskQueue) {
                    _taskQueue.TryDequeue(out var v);
                }
            }
            catch {
                Console.WriteLine("清空任务失败");
            }

            _isTransactionActive = false;
            // The connection is closed below, which ends the transaction with it.
            _transaction = null;
            _isTaskRunning = false;
            // Marks deletion as done before the file is actually removed below.
            _isdone = true;

            // Repeats until the file no longer exists or has been deleted. There is no attempt
            // limit, so a file that stays locked keeps this thread waiting.
            while (true) {
                try {
                    var result = File.Exists(_dbPath);
                    if (result == false)
                        break;

                    result = File.Exists(_dbPath);
                    if (result) {
                        // The connection must be closed before File.Delete, or the open handle
                        // would make the delete throw.
                        if (_connection != null) {
                            _connection?.Close();
                            _connection?.Dispose();
                            _connection = null;
                        }

                        File.Delete(_dbPath);
                        break;
                    }
                }
                catch (Exception e) {
                    // A failed delete, for example while another process holds the file, waits
                    // half a second and then tries again.
                    Task.Delay(500).Wait();
                }
            }

            // Reaching this line means the file is gone, so the result is always true.
            return true;
        }
    }
}
