using System;
using System.Globalization;
using System.IO;
using System.Threading;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.MariaDB;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// Creates a fresh database (TELBILL_TEST_DB, default telbill_test) from db/schema.sql once per run
    /// and points the data layer at it. Tests of this collection run one after another.
    /// </summary>
    public class DatabaseFixture
    {
        public static readonly string DatabaseName = Environment.GetEnvironmentVariable("TELBILL_TEST_DB") ?? "telbill_test";

        public DatabaseFixture()
        {
            // The code writes DateTime.ToString() into SQL; the program runs under zh-CN (DESIGN.md).
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
            string server = "Server=127.0.0.1;Port=3306;User ID=telbill;Password=telbill;Character Set=utf8mb4;";
            using (var connection = new MySqlConnection(server))
            {
                connection.Open();
                new MySqlCommand($"DROP DATABASE IF EXISTS `{DatabaseName}`; CREATE DATABASE `{DatabaseName}` DEFAULT CHARACTER SET utf8mb4; USE `{DatabaseName}`; "
                    + File.ReadAllText(Path.Combine(RepositoryRoot, "db", "schema.sql")), connection).ExecuteNonQuery();
            }
            DbHelperMySQL.connectionString = server + "Database=" + DatabaseName + ";";
        }

        public static string RepositoryRoot
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                }
                return dir;
            }
        }

        /// <summary>Runs SQL against the test database (for setting up rows the managers read).</summary>
        public static void Execute(string sql)
        {
            DbHelperMySQL.ExecuteSql(sql);
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
