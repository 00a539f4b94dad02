// Stands in for System.Data.SqlServerCe (SQL Server Compact 4.0): SqlCeConnection, SqlCeCommand, its
// parameters, SqlCeDataReader and SqlCeException, with the members renlevik calls. The database is an
// SQLite file opened through Mono.Data.Sqlite (Debian's libsqlite3); SqlCeCommand.ToSqlite carries the
// few SQL Server statements SQLite cannot run as written over to what SQLite does.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        /// <summary>
        /// Takes the "Data Source" of a SQL CE connection string; the file is created on first Open.
        /// Backslashes in the path become the local separator, since libsqlite3 opens the path as given.
        /// </summary>
        public SqlCeConnection(string connectionString)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string file = Convert.ToString(b["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
            Inner = new SqliteConnection("Data Source=" + file + ";Version=3");
        }

        public ConnectionState State => Inner.State;

        public void Open()
        {
            try { Inner.Open(); }
            catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public void Close() => Inner.Close();

        public void Dispose() => Inner.Dispose();
    }

    public class SqlCeParameter
    {
        public string ParameterName { get; set; }
        public SqlDbType SqlDbType { get; set; }
        public object Value { get; set; }
    }

    public class SqlCeParameterCollection
    {
        internal readonly System.Collections.Generic.List<SqlCeParameter> Items = new System.Collections.Generic.List<SqlCeParameter>();

        public SqlCeParameter AddWithValue(string parameterName, object value) => Add(parameterName, value);

        public SqlCeParameter Add(string parameterName, object value)
        {
            var p = new SqlCeParameter { ParameterName = parameterName, Value = value };
            Items.Add(p);
            return p;
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            var p = new SqlCeParameter { ParameterName = parameterName, SqlDbType = type };
            Items.Add(p);
            return p;
        }
    }

    public class SqlCeCommand : IDisposable
    {
        public SqlCeCommand() { }
        public SqlCeCommand(string commandText) { CommandText = commandText; }
        public SqlCeCommand(string commandText, SqlCeConnection connection) { CommandText = commandText; Connection = connection; }

        public string CommandText { get; set; }
        public SqlCeConnection Connection { get; set; }
        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        static readonly RegexOptions Opts = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        /// <summary>
        /// The SQL Server Compact statements SQLite cannot run as written: an IDENTITY column becomes
        /// SQLite's auto-numbered key, INFORMATION_SCHEMA.TABLES is read from sqlite_master, and the two
        /// ALTERs that only key the IDENTITY column again or widen a column have nothing to do in SQLite
        /// (it keeps no declared lengths), so they return null: nothing to run.
        /// </summary>
        internal static string ToSqlite(string sql)
        {
            if (Regex.IsMatch(sql, @"^\s*ALTER\s+TABLE\s+\S+\s+(ADD\s+CONSTRAINT\s+\S+\s+PRIMARY\s+KEY|ALTER\s+COLUMN)\b", Opts))
                return null;
            sql = Regex.Replace(sql, @"\[?int\]?\s+(primary\s+key\s+)?IDENTITY\s*\(\s*1\s*,\s*1\s*\)(\s+NOT\s+NULL)?", "INTEGER PRIMARY KEY AUTOINCREMENT", Opts);
            return Regex.Replace(sql, @"INFORMATION_SCHEMA\.TABLES", "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table')", Opts);
        }

        SqliteCommand Build(string sql)
        {
            var c = new SqliteCommand(sql, Connection.Inner);
            foreach (var p in Parameters.Items)
                c.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            return c;
        }

        public int ExecuteNonQuery()
        {
            string sql = ToSqlite(CommandText);
            if (sql == null) return 0;
            try { return Build(sql).ExecuteNonQuery(); }
            catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public SqlCeDataReader ExecuteReader()
        {
            try { return new SqlCeDataReader(Build(ToSqlite(CommandText)).ExecuteReader()); }
            catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public void Dispose() { }
    }

    public class SqlCeDataReader : IDisposable
    {
        readonly SqliteDataReader inner;
        internal SqlCeDataReader(SqliteDataReader reader) { inner = reader; }

        public bool Read() => inner.Read();
        public object this[string name] => inner[name];
        public void Close() => inner.Close();
        public void Dispose() => inner.Dispose();
    }
}
