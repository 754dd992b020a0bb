using System;
using System.IO;
using Mono.Data.Sqlite;

// The Windows Forms tests share Mono's one UI driver, and the mail tests share one set of servers.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Paths in the checkout and fresh scratch folders for the tests.</summary>
    static class Repo
    {
        public static readonly string Root = FindRoot();

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Directory.Build.props")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public static string At(params string[] parts)
        {
            return Path.Combine(Root, Path.Combine(parts));
        }

        /// <summary>Runs sql on the mail filter's database under dataPath, values bound to @p0, @p1...</summary>
        public static object Scalar(string dataPath, string sql, params object[] values)
        {
            using (var connection = new SqliteConnection("Data Source=" + dataPath + "knockitV2.mdb"))
            {
                connection.Open();
                var command = new SqliteCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        /// <summary>The stored status of a sender, null when it has no row.</summary>
        public static object Status(string dataPath, string address)
        {
            return Scalar(dataPath, "SELECT status FROM addressStatus WHERE emailAddress = @p0", address);
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName + "/";
        }
    }
}
