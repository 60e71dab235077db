// Stand-in for SQL Server Compact (System.Data.SqlServerCe): only the members that the persists
// and facades call, handing on to SQLite through Mono.Data.Sqlite. The given SQL is run as SQL
// Server Compact reads it; text compares without regard to case where the schema says COLLATE
// NOCASE.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public SqlCeConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Sqlite = new SqliteConnection("Data Source=" + builder["Data Source"] + ";Version=3");
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Close()
        {
            Sqlite.Close();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }
    }

    public class SqlCeParameterCollection
    {
        private readonly SqliteCommand command;

        internal SqlCeParameterCollection(SqliteCommand command)
        {
            this.command = command;
        }

        public void Add(string parameterName, object value)
        {
            command.Parameters.Add(new SqliteParameter(parameterName, value));
        }
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            command = new SqliteCommand(Translate(commandText), connection.Sqlite);
            Parameters = new SqlCeParameterCollection(command);
        }

        public SqlCeParameterCollection Parameters { get; }

        /// <summary>
        /// SQL Server Compact's own forms in SQLite's words: INSERT without INTO, DELETE without
        /// FROM, @@IDENTITY, ISNULL and the dbo. schema. Like SQL Server Compact, it takes one
        /// statement per command.
        /// </summary>
        private static string Translate(string sql)
        {
            if (sql.Trim().TrimEnd(';').Contains(";"))
                throw new InvalidOperationException("There was an error parsing the query: one statement per command.");
            sql = Regex.Replace(sql, @"\bINSERT\s+(?!INTO\b)", "INSERT INTO ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bDELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"@@identity", "last_insert_rowid()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"\bdbo\.", "", RegexOptions.IgnoreCase);
        }

        public int ExecuteNonQuery()
        {
            return command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return command.ExecuteScalar();
        }

        public void Dispose()
        {
            command.Dispose();
        }

        /// <summary>
        /// The rows are read at once and the statement is finished, so a reader that is never
        /// closed holds no lock on the database.
        /// </summary>
        public SqlCeDataReader ExecuteReader()
        {
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                return new SqlCeDataReader(reader);
            }
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        private readonly string[] names;
        private readonly List<object[]> rows = new List<object[]>();
        private int current = -1;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            names = new string[reader.FieldCount];
            for (int i = 0; i < names.Length; i++)
                names[i] = reader.GetName(i);
            while (reader.Read())
            {
                object[] values = new object[names.Length];
                reader.GetValues(values);
                rows.Add(values);
            }
        }

        public bool Read()
        {
            return ++current < rows.Count;
        }

        public void Dispose()
        {
            rows.Clear();
        }

        /// <summary>
        /// The column is found without regard to case; a name the row lacks throws
        /// IndexOutOfRangeException.
        /// </summary>
        public object this[string name]
        {
            get
            {
                int index = Array.FindIndex(names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                    throw new IndexOutOfRangeException(name);
                return rows[current][index];
            }
        }
    }
}
