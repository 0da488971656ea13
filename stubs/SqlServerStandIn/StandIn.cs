// Stand-in for SQL Server, used because no SQL Server can run here. It is an ADO.NET provider
// (registered in a .config under the invariant "SqlServerStandIn") whose connection maps a SQL
// Server connection string to one SQLite file per database and whose command carries out the
// server statements and T-SQL forms that the data layer sends, through Mono.Data.Sqlite.
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        static StandInFactory()
        {
            SqliteFunction.RegisterFunction(typeof(GetDate));
            SqliteFunction.RegisterFunction(typeof(Len));
            SqliteFunction.RegisterFunction(typeof(Left));
            SqliteFunction.RegisterFunction(typeof(DateDiff));
        }

        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbCommand CreateCommand() { return new StandInCommand(); }
        public override DbParameter CreateParameter() { return new SqliteParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new StandInDataAdapter(); }

        /// <summary>
        /// The folder of the SQLite files: the appSettings entry "StandInDataPath", else the
        /// program's base directory.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                string folder = ConfigurationManager.AppSettings["StandInDataPath"];
                if (string.IsNullOrEmpty(folder)) folder = AppDomain.CurrentDomain.BaseDirectory;
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string DatabaseFile(string database)
        {
            return Path.Combine(DataFolder, (string.IsNullOrEmpty(database) ? "master" : database) + ".sqlite");
        }
    }

    public sealed class StandInConnection : DbConnection
    {
        internal SqliteConnection Inner;
        private string connectionString = "";
        private string database = "master";

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                DbConnectionStringBuilder b = new DbConnectionStringBuilder { ConnectionString = connectionString };
                object db;
                database = b.TryGetValue("Initial Catalog", out db) || b.TryGetValue("Database", out db) ? db.ToString() : "master";
            }
        }
        public override string Database { get { return database; } }
        public override string DataSource { get { return StandInFactory.DatabaseFile(database); } }
        public override string ServerVersion { get { return "SQLite " + SqliteConnection.SQLiteVersion; } }
        public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        public override void Open()
        {
            if (database != "master" && !File.Exists(DataSource))
                throw new StandInException("Cannot open database \"" + database + "\" requested by the login.");
            Inner = new SqliteConnection("Data Source=" + DataSource + ";Version=3;Synchronous=Off;");
            Inner.Open();
        }
        public override void Close()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
        }
        public override void ChangeDatabase(string databaseName)
        {
            Close();
            database = databaseName;
            Open();
        }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new StandInTransaction(this, Inner.BeginTransaction());
        }
        protected override DbCommand CreateDbCommand() { return new StandInCommand { Connection = this }; }
        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    public sealed class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection connection;
        internal readonly SqliteTransaction Inner;
        public StandInTransaction(StandInConnection connection, SqliteTransaction inner) { this.connection = connection; Inner = inner; }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }

    public sealed class StandInException : DbException
    {
        public StandInException(string message) : base(message) { }
    }

    public sealed class StandInDataAdapter : DbDataAdapter { }

    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private StandInConnection connection;
        private StandInTransaction transaction;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (StandInConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return transaction; } set { transaction = (StandInTransaction)value; } }
        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqliteParameter(); }

        private static readonly Regex createDatabase = new Regex(@"^\s*CREATE\s+DATABASE\s+\[?(\w+)\]?", RegexOptions.IgnoreCase);
        private static readonly Regex backupDatabase = new Regex(@"^\s*BACKUP\s+DATABASE\s+\[?(\w+)\]?\s+TO\s+DISK\s*=\s*(@\w+|'[^']*')", RegexOptions.IgnoreCase);
        private static readonly Regex restoreDatabase = new Regex(@"^\s*RESTORE\s+DATABASE\s+\[?(\w+)\]?\s+FROM\s+DISK\s*=\s*(@\w+|'[^']*')", RegexOptions.IgnoreCase);
        private static readonly Regex datePart = new Regex(@"\bdatediff\s*\(\s*(\w+)\s*,", RegexOptions.IgnoreCase);
        private static readonly Regex spRename = new Regex(@"^\s*EXEC\s+sp_rename\s+(@\w+|'[^']*')\s*,\s*(@\w+|'[^']*')(\s*,\s*'COLUMN')?", RegexOptions.IgnoreCase);
        private static readonly Regex alterColumn = new Regex(@"^\s*ALTER\s+TABLE\s+.+\s+ALTER\s+COLUMN\s", RegexOptions.IgnoreCase);
        private static readonly Regex selectTop = new Regex(@"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);

        /// <summary>
        /// Carries out a server statement itself; returns false for any other statement.
        /// </summary>
        private bool RunServerStatement()
        {
            Match m = createDatabase.Match(CommandText);
            if (m.Success)
            {
                string file = StandInFactory.DatabaseFile(m.Groups[1].Value);
                if (File.Exists(file)) throw new StandInException("Database '" + m.Groups[1].Value + "' already exists.");
                using (SqliteConnection c = new SqliteConnection("Data Source=" + file + ";Version=3;")) c.Open();
                return true;
            }
            m = backupDatabase.Match(CommandText);
            if (m.Success)
            {
                string disk = Value(m.Groups[2].Value);
                if (File.Exists(disk)) File.Delete(disk);
                using (SqliteConnection c = new SqliteConnection("Data Source=" + StandInFactory.DatabaseFile(m.Groups[1].Value) + ";Version=3;"))
                {
                    c.Open();
                    // BACKUP writes a SQLite copy of the database file through VACUUM INTO and
                    // first deletes any file at that path, whereas SQL Server by default appends a
                    // backup set to an existing backup file.
                    using (SqliteCommand cmd = new SqliteCommand("VACUUM INTO '" + disk.Replace("'", "''") + "'", c)) cmd.ExecuteNonQuery();
                }
                return true;
            }
            m = restoreDatabase.Match(CommandText);
            if (m.Success)
            {
                string disk = Value(m.Groups[2].Value);
                if (!File.Exists(disk)) throw new StandInException("Cannot open backup device '" + disk + "'.");
                SqliteConnection.ClearAllPools();
                File.Copy(disk, StandInFactory.DatabaseFile(m.Groups[1].Value), true);
                return true;
            }
            return false;
        }

        private string Value(string token)
        {
            if (token.StartsWith("'")) return token.Substring(1, token.Length - 2).Replace("''", "'");
            return Convert.ToString(inner.Parameters[token].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rewrites the T-SQL forms that SQLite rejects: SELECT TOP n becomes LIMIT n, the
        /// bare date part of datediff becomes a string, INFORMATION_SCHEMA.TABLES lists
        /// sqlite_master, sp_rename becomes ALTER TABLE ... RENAME, and ALTER COLUMN does nothing
        /// (SQLite keeps any value in any column).
        /// </summary>
        private SqliteCommand Prepared()
        {
            string sql = datePart.Replace(CommandText, "datediff('$1',").Replace("INFORMATION_SCHEMA.TABLES", "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type IN ('table','view'))");
            Match r = spRename.Match(sql);
            if (r.Success)
            {
                string from = Value(r.Groups[1].Value), to = Value(r.Groups[2].Value);
                int dot = from.LastIndexOf('.');
                sql = r.Groups[3].Success ? "ALTER TABLE [" + from.Substring(0, dot) + "] RENAME COLUMN [" + from.Substring(dot + 1) + "] TO [" + to + "]" : "ALTER TABLE [" + from + "] RENAME TO [" + to + "]";
            }
            if (alterColumn.IsMatch(sql)) sql = "SELECT 0";
            Match m = selectTop.Match(sql);
            if (m.Success)
                sql = m.Groups[1].Value + sql.Substring(m.Length).TrimEnd().TrimEnd(';') + " LIMIT " + m.Groups[2].Value;
            inner.CommandText = sql;
            inner.Connection = connection.Inner;
            inner.Transaction = transaction == null ? null : transaction.Inner;
            return inner;
        }

        public override int ExecuteNonQuery()
        {
            // Only ExecuteNonQuery recognises CREATE, BACKUP and RESTORE DATABASE; ExecuteScalar
            // and ExecuteReader pass them to SQLite, whereas SQL Server runs them through any
            // execute method.
            if (RunServerStatement()) return -1;
            return Prepared().ExecuteNonQuery();
        }
        public override object ExecuteScalar() { return Prepared().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Prepared().ExecuteReader(behavior); }
    }

    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    public class GetDate : SqliteFunction
    {
        /// <summary>
        /// getdate gives local time as text in yyyy-MM-dd HH:mm:ss.fff form, where SQL Server's
        /// GETDATE gives a datetime value.
        /// </summary>
        public override object Invoke(object[] args) { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }
    }

    [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Len : SqliteFunction
    {
        public override object Invoke(object[] args) { return args[0] == null || args[0] is DBNull ? (object)DBNull.Value : Convert.ToString(args[0]).TrimEnd(' ').Length; }
    }

    [SqliteFunction(Name = "left", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class Left : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return DBNull.Value;
            string s = Convert.ToString(args[0]);
            int n = Convert.ToInt32(args[1]);
            return n >= s.Length ? s : s.Substring(0, n);
        }
    }

    /// <summary>
    /// datediff(part, start, end): the number of part boundaries (day, month, year, hour, minute,
    /// second; dd, mm, yy, hh, mi, ss) crossed between two dates.
    /// </summary>
    [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class DateDiff : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[1] == null || args[1] is DBNull || args[2] == null || args[2] is DBNull) return DBNull.Value;
            DateTime a = Convert.ToDateTime(args[1], CultureInfo.InvariantCulture), b = Convert.ToDateTime(args[2], CultureInfo.InvariantCulture);
            switch (Convert.ToString(args[0]).Trim('\'', '"', ' ').ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return b.Year - a.Year;
                case "month": case "mm": case "m": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "hour": case "hh": return (long)(Hours(b) - Hours(a));
                case "minute": case "mi": case "n": return (long)((b.Ticks / TimeSpan.TicksPerMinute) - (a.Ticks / TimeSpan.TicksPerMinute));
                case "second": case "ss": case "s": return (long)((b.Ticks / TimeSpan.TicksPerSecond) - (a.Ticks / TimeSpan.TicksPerSecond));
                // Any other date part, such as week, quarter or millisecond, is counted here as
                // whole days, whereas SQL Server counts that part and rejects a part it does not
                // know.
                default: return (long)(b.Date - a.Date).TotalDays;
            }
        }
        private static long Hours(DateTime d) { return d.Ticks / TimeSpan.TicksPerHour; }
    }
}
