using System;
using System.Data.SqlClient;
using Dapper;
using Xunit;

// The test classes share one database: each empties the tables it uses, one class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace time.track.tests
{
    internal static class Db
    {
        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("TIMETRACK_DB");

        public static void Execute(string sql, object parameters = null)
        {
            using var connection = new SqlConnection(ConnectionString);
            connection.Execute(sql, parameters);
        }

        public static void Empty(params string[] tables) => Execute("TRUNCATE " + string.Join(", ", tables));
    }
}
