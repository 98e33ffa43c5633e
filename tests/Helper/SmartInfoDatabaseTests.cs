using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using WindowsPartitionManager.Helper;
using Xunit;

namespace Tests.Helper
{
    public class SmartInfoDatabaseTests
    {
        [Fact]
        public void TheShippedSmartDatabaseTakesTheWritersRowAndGivesItToTheReadersQuery()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory("smart").FullName, "smartinfo.dat");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Configuration", "smartinfo.dat"), file);
            DataBaseHelper.Instance.DataSource = file;

            Assert.True(DataBaseHelper.Instance.TryReturnExecute("INSERT OR IGNORE INTO smartinfo (Id,Model,Firmware,Data,Size) VALUES (?,?,?,?,?)", s => true,
                new List<object> { "DISK_1", "DISK 1", "FW1", "{\"device\":{}}", "1GB" }));

            using var conn = new SQLiteConnection($"Data Source={file};Read Only=True");
            conn.Open();
            using var command = new SQLiteCommand("SELECT Data FROM smartinfo WHERE Model = @Model", conn);
            command.Parameters.AddWithValue("@Model", "DISK 1");
            Assert.Equal("{\"device\":{}}", command.ExecuteScalar());
        }
    }
}
