// Stand-in for the VistaDB provider: the embedded VistaDB engine is not served here. This provider
// hands every call on to SQLite through Mono's Mono.Data.Sqlite, so a version 7 store kept in a
// file works for real. It carries only what the version 7 data manager uses: a connection that
// opens the file named by "Data Source", makes commands and begins transactions. The commands
// and transactions it hands out are SQLite's own.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace VistaDB.Provider
{
    public class VistaDBConnection : DbConnection
    {
        private readonly SqliteConnection m_Inner = new SqliteConnection();
        private string m_ConnectionString;

        public VistaDBConnection() { }
        public VistaDBConnection(string connectionString) { ConnectionString = connectionString; }

        /// <summary>
        /// A VistaDB connection string; only its "Data Source" (the store file) is used.
        /// </summary>
        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                m_ConnectionString = value;
                DbConnectionStringBuilder Given = new DbConnectionStringBuilder();
                Given.ConnectionString = value ?? string.Empty;
                object DataSource;
                SqliteConnectionStringBuilder Target = new SqliteConnectionStringBuilder();
                Target.Version = 3;
                if (Given.TryGetValue("Data Source", out DataSource))
                    Target.DataSource = DataSource.ToString();
                m_Inner.ConnectionString = Target.ConnectionString;
            }
        }

        public override string Database { get { return m_Inner.Database; } }
        public override string DataSource { get { return m_Inner.DataSource; } }
        public override string ServerVersion { get { return m_Inner.ServerVersion; } }
        public override ConnectionState State { get { return m_Inner.State; } }

        public override void Open() { m_Inner.Open(); }
        public override void Close() { m_Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { m_Inner.ChangeDatabase(databaseName); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (isolationLevel == IsolationLevel.Unspecified)
                return m_Inner.BeginTransaction();
            return m_Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand() { return m_Inner.CreateCommand(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
