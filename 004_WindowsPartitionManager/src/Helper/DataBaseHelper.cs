using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using WindowsPartitionManager.Common;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Writes to the SMART database (Configuration\smartinfo.dat) that SmartInfoHelper reads.
    /// </summary>
    public class DataBaseHelper
    {
        public static DataBaseHelper Instance { get; } = new DataBaseHelper();

        public string DataSource { get; set; } = Path.Combine(Environment.CurrentDirectory, "Configuration", "smartinfo.dat");

        /// <summary>
        /// Runs the statement, its ? placeholders taking the parameters in order, when the condition
        /// holds for it; false when it did not run or failed.
        /// </summary>
        public bool TryReturnExecute(string sql, Func<string, bool> condition, List<object> parameters)
        {
            if (!condition(sql))
            {
                return false;
            }
            try
            {
                using (var connection = new SQLiteConnection($"Data Source={DataSource}"))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        foreach (var value in parameters)
                        {
                            command.Parameters.Add(new SQLiteParameter { Value = value });
                        }
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                LogManager.CommonLogger.Error(e, sql);
                return false;
            }
        }
    }
}
