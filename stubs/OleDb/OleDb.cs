// Stands in for System.Data.OleDb (the Jet and SQL Server OLE DB providers), which Mono lacks. It
// hands every call on to SQLite through Mono.Data.Sqlite. The database file is the Jet provider's
// Data Source, or for the SQL Server providers the Database inside the folder named by Server.
// Only the SQL that the add-in sends and SQLite does not take is rewritten: SELECT TOP n and
// TOP(n) become a LIMIT; ISNULL(a, b) becomes IFNULL(a, b) and the Jet form ISNULL(a) becomes
// ((a) IS NULL). Brackets, IIF and LIKE go to SQLite as they are.
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public OleDbConnection(string connectionString)
        {
            var oleDb = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object folder, file;
            string path = oleDb.TryGetValue("Server", out folder) && oleDb.TryGetValue("Database", out file)
                ? folder + "\\" + file
                : oleDb.TryGetValue("Data Source", out file) ? (string)file : "";
            // SQLite opens the file itself, so MONO_IOMAP does not map the backslashes.
            if (Path.DirectorySeparatorChar == '/') path = path.Replace('\\', '/');
            Inner = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, FailIfMissing = true }.ConnectionString);
        }

        public void Open() { Inner.Open(); }
        public void Close() { Inner.Close(); }
        public void Dispose() { Inner.Dispose(); }
        public OleDbTransaction BeginTransaction() { return new OleDbTransaction(Inner.BeginTransaction()); }
        public OleDbCommand CreateCommand() { return new OleDbCommand(null, this); }
    }

    public sealed class OleDbTransaction : IDisposable
    {
        internal readonly SqliteTransaction Inner;
        internal OleDbTransaction(SqliteTransaction inner) { Inner = inner; }
        public void Commit() { Inner.Commit(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private static readonly Regex top = new Regex(@"^\s*SELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s", RegexOptions.IgnoreCase);
        private static readonly Regex isNull = new Regex(@"\bISNULL\s*\(", RegexOptions.IgnoreCase);
        internal readonly SqliteCommand Inner = new SqliteCommand();
        private OleDbConnection connection;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value == null ? null : ToSqlite(value); }
        }

        public CommandType CommandType { get { return Inner.CommandType; } set { Inner.CommandType = value; } }
        public OleDbConnection Connection { get { return connection; } set { connection = value; Inner.Connection = value.Inner; } }
        public OleDbTransaction Transaction { set { Inner.Transaction = value.Inner; } }

        public object ExecuteScalar() { return Inner.ExecuteScalar(); }
        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }
        public DbDataReader ExecuteReader(CommandBehavior behavior) { return Inner.ExecuteReader(behavior); }
        public void Dispose() { Inner.Dispose(); }

        private static string ToSqlite(string sql)
        {
            Match m = top.Match(sql);
            if (m.Success) sql = "SELECT " + sql.Substring(m.Length) + " LIMIT " + m.Groups[1].Value;
            for (m = isNull.Match(sql); m.Success; m = isNull.Match(sql))
            {
                int start = m.Index + m.Length, end = start, depth = 0, comma = -1;
                for (; depth >= 0; end++)
                {
                    if (sql[end] == '(') depth++;
                    else if (sql[end] == ')') depth--;
                    else if (sql[end] == ',' && depth == 0) comma = end;
                }
                string args = sql.Substring(start, end - 1 - start);
                sql = sql.Substring(0, m.Index) + (comma < 0 ? "((" + args + ") IS NULL)" : "IFNULL(" + args + ")") + sql.Substring(end);
            }
            return sql;
        }
    }

    public sealed class OleDbDataAdapter
    {
        internal readonly SqliteDataAdapter Inner = new SqliteDataAdapter();
        private OleDbCommand select, insert, update, delete;

        public OleDbDataAdapter() { }
        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection) { SelectCommand = new OleDbCommand(selectCommandText, connection); }
        public OleDbDataAdapter(string selectCommandText, string connectionString) : this(selectCommandText, new OleDbConnection(connectionString)) { }

        public OleDbCommand SelectCommand { get { return select; } set { select = value; Inner.SelectCommand = value.Inner; } }
        public OleDbCommand InsertCommand { get { return insert; } set { insert = value; Inner.InsertCommand = value.Inner; } }
        public OleDbCommand UpdateCommand { get { return update; } set { update = value; Inner.UpdateCommand = value.Inner; } }
        public OleDbCommand DeleteCommand { get { return delete; } set { delete = value; Inner.DeleteCommand = value.Inner; } }

        public int Fill(DataTable dataTable) { return Inner.Fill(dataTable); }
        public int Update(DataTable dataTable) { return Inner.Update(dataTable); }
    }

    /// <summary>Derives the INSERT, UPDATE and DELETE of an adapter from its SELECT.</summary>
    public sealed class OleDbCommandBuilder
    {
        private readonly SqliteCommandBuilder inner;
        public OleDbCommandBuilder(OleDbDataAdapter adapter) { inner = new SqliteCommandBuilder(adapter.Inner); }
        public string QuotePrefix { get { return inner.QuotePrefix; } set { inner.QuotePrefix = value; } }
        public string QuoteSuffix { get { return inner.QuoteSuffix; } set { inner.QuoteSuffix = value; } }
    }
}
