// Stand-in for SQL Server Express attaching an .mdf file, which can't be had here. It models one
// server for LINQ to SQL: "master" (an in-memory SQLite connection) and database files, which are
// SQLite files. Commands go to SQLite through Mono.Data.Sqlite, with the T-SQL that LINQ to SQL
// writes for this project turned into SQLite's.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stubs
{
    public class SqlExpressConnection : DbConnection
    {
        private SqliteConnection m_sqlite;
        private string m_strDatabase = "master";

        public SqlExpressConnection(string strFileName)
        {
            ConnectionString = "AttachDBFileName=" + strFileName + ";MultipleActiveResultSets=true";
        }

        public override string ConnectionString { get; set; }
        public override string Database { get { return m_strDatabase; } }
        public override string DataSource { get { return "localhost"; } }
        /// <summary>
        /// A fixed value here; SqlConnection reports the version of the server it is connected to.
        /// </summary>
        public override string ServerVersion { get { return "10.00.1600"; } }
        public override ConnectionState State { get { return m_sqlite == null ? ConnectionState.Closed : ConnectionState.Open; } }

        public override void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConnectionString;
            object objFileName;
            ChangeDatabase(builder.TryGetValue("AttachDBFileName", out objFileName) ? (string)objFileName : "master");
        }

        public override void ChangeDatabase(string strDatabase)
        {
            if (strDatabase != "master" && !File.Exists(strDatabase))
                throw new InvalidOperationException("Cannot open database \"" + strDatabase + "\".");
            Close();
            // Every switch to master opens a new, empty in-memory SQLite database, so nothing
            // created in master outlives a Close or ChangeDatabase, unlike a real server's master
            // database.
            m_sqlite = new SqliteConnection("Data Source=" + (strDatabase == "master" ? ":memory:" : strDatabase));
            m_sqlite.Open();
            m_strDatabase = strDatabase;
        }

        public override void Close()
        {
            if (m_sqlite != null)
                m_sqlite.Dispose();
            m_sqlite = null;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new Transaction(this, m_sqlite.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            return new Command(this);
        }

        private class Transaction : DbTransaction
        {
            private readonly SqlExpressConnection m_connection;
            public readonly SqliteTransaction Sqlite;

            public Transaction(SqlExpressConnection connection, SqliteTransaction sqlite)
            {
                m_connection = connection;
                Sqlite = sqlite;
            }

            protected override DbConnection DbConnection { get { return m_connection; } }
            public override IsolationLevel IsolationLevel { get { return Sqlite.IsolationLevel; } }
            public override void Commit() { Sqlite.Commit(); }
            public override void Rollback() { Sqlite.Rollback(); }
        }

        private class Command : DbCommand
        {
            private readonly SqliteCommand m_sqlite = new SqliteCommand();

            public Command(SqlExpressConnection connection)
            {
                DbConnection = connection;
            }

            public override string CommandText { get; set; }
            /// <summary>
            /// Stored but never given to SQLite, so commands here don't time out, unlike
            /// SqlCommand, which stops a command that runs past this many seconds.
            /// </summary>
            public override int CommandTimeout { get; set; }
            public override CommandType CommandType { get; set; }
            public override bool DesignTimeVisible { get; set; }
            public override UpdateRowSource UpdatedRowSource { get; set; }
            protected override DbConnection DbConnection { get; set; }
            protected override DbTransaction DbTransaction { get; set; }
            protected override DbParameterCollection DbParameterCollection { get { return m_sqlite.Parameters; } }

            public override void Cancel() { m_sqlite.Cancel(); }
            public override void Prepare() { }
            protected override DbParameter CreateDbParameter() { return m_sqlite.CreateParameter(); }
            public override int ExecuteNonQuery() { return Sqlite().ExecuteNonQuery(); }
            public override object ExecuteScalar() { return Sqlite().ExecuteScalar(); }
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Sqlite().ExecuteReader(behavior); }

            private SqliteCommand Sqlite()
            {
                SqlExpressConnection connection = (SqlExpressConnection)DbConnection;
                Match create = Regex.Match(CommandText, @"^CREATE DATABASE .*? FILENAME='([^']*)'");
                if (create.Success)
                {
                    // The new database is an empty SQLite file; the command itself runs on master.
                    SqliteConnection.CreateFile(create.Groups[1].Value);
                    m_sqlite.CommandText = "SELECT 0";
                }
                else
                    m_sqlite.CommandText = Translate(CommandText);
                m_sqlite.Connection = connection.m_sqlite;
                m_sqlite.Transaction = DbTransaction == null ? null : ((Transaction)DbTransaction).Sqlite;
                return m_sqlite;
            }

            private static string Translate(string strSql)
            {
                strSql = strSql.Replace("[dbo].", "");
                if (strSql.StartsWith("SET ARITHABORT ON"))
                    // The schema: its CREATE TABLEs alone, identities made SQLite row ids.
                    strSql = string.Join(";", Regex.Matches(strSql, @"^CREATE TABLE .*?^\s*\)\s*$", RegexOptions.Multiline | RegexOptions.Singleline)
                        .Cast<Match>().Select(m => m.Value.Replace("Int NOT NULL IDENTITY", "INTEGER NOT NULL")));
                Match top = Regex.Match(strSql, @"^SELECT TOP \((\d+)\) ");
                if (top.Success)
                    strSql = "SELECT " + strSql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
                return strSql.Replace("SELECT CONVERT(Int,SCOPE_IDENTITY()) AS [value]", ";\nSELECT last_insert_rowid() AS [value]");
            }
        }
    }
}
