// Stand-in for the WorkTime SQL Server database, which can't run here: a SQLite connection
// (Mono.Data.Sqlite) with the database file attached as dbo, so that WorkTimeDataContext's mapping
// ([dbo].[Employee] and the rest) runs unchanged. Hand it in through WorkTimeDataContext(IDbConnection).
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace WorkTime.Refresh.Logical.Stubs
{
    public static class WorkTimeSqlite
    {
        /// <summary>
        /// Opens the stand-in over the SQLite file; when schemaFile is given, runs it first.
        /// </summary>
        public static IDbConnection Open(string databaseFile, string schemaFile = null)
        {
            var connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            Execute(connection, "ATTACH DATABASE @file AS dbo", databaseFile);
            if (schemaFile != null)
                Execute(connection, File.ReadAllText(schemaFile), null);
            return connection;
        }

        static void Execute(SqliteConnection connection, string sql, string file)
        {
            using (var command = new SqliteCommand(sql, connection))
            {
                if (file != null)
                    command.Parameters.AddWithValue("@file", file);
                command.ExecuteNonQuery();
            }
        }
    }
}
