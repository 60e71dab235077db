using System;
using System.Data.SqlServerCe;
using System.IO;
using Xunit;
using ZenPoint.Common;

// Every test works on the one music.sdf in the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MusicManager.Tests
{
    internal static class TestDatabase
    {
        /// <summary>
        /// A new music.sdf from the shipped schema, in the test folder as the working directory.
        /// </summary>
        internal static void Fresh()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete("music.sdf");
            using (SqlCeConnection connection = new SqlCeConnection(ObjectPool.ConnectionString))
            {
                connection.Open();
                foreach (string statement in File.ReadAllText("music.sql").Split(';'))
                    new SqlCeCommand(statement, connection).ExecuteNonQuery();
            }
        }

        internal static object Scalar(string sql, string name = null, object value = null)
        {
            using (SqlCeConnection connection = new SqlCeConnection(ObjectPool.ConnectionString))
            {
                connection.Open();
                SqlCeCommand command = new SqlCeCommand(sql, connection);
                if (name != null)
                    command.Parameters.Add(name, value);
                return command.ExecuteScalar();
            }
        }
    }
}
