/*
 * Creates or clears the version 10 tables of a store for MySQL, SQL Server, Oracle or OLE DB. Each
 * public method only picks the provider and passes the connection string on unchanged. Each call
 * opens its own DataStore, does the one operation, flushes it and closes the store.
 */
using AutoMate.BPAServer.DataManager;

namespace AutoMate.Utilities.Database
{
    /// <summary>
    /// Makes and empties version 10 stores, one pair of calls per provider. Creating adds the
    /// tables that are missing and the bpasystem row (SchemaVersion 10); clearing deletes the rows
    /// of every record table and keeps the bpasystem row.
    /// </summary>
    public static class DatabaseManager
    {
        /// <summary>
        /// CreateTables passes this same value to DataStore.CreateTables for every provider.
        /// </summary>
        private const int SchemaVersion = 10;

        public static void CreateTablesViaMySql(string ConnectionString)
        {
            CreateTables(StoreProvider.MySql, ConnectionString);
        }

        public static void CreateTablesViaSQL(string ConnectionString)
        {
            CreateTables(StoreProvider.SqlServer, ConnectionString);
        }

        public static void CreateTablesViaODP(string ConnectionString)
        {
            CreateTables(StoreProvider.Oracle, ConnectionString);
        }

        public static void CreateTablesViaOleDb(string ConnectionString)
        {
            CreateTables(StoreProvider.OleDb, ConnectionString);
        }

        public static void ClearTablesViaMySql(string ConnectionString)
        {
            ClearTables(StoreProvider.MySql, ConnectionString);
        }

        public static void ClearTablesViaSQL(string ConnectionString)
        {
            ClearTables(StoreProvider.SqlServer, ConnectionString);
        }

        public static void ClearTablesViaODP(string ConnectionString)
        {
            ClearTables(StoreProvider.Oracle, ConnectionString);
        }

        public static void ClearTablesViaOleDb(string ConnectionString)
        {
            ClearTables(StoreProvider.OleDb, ConnectionString);
        }

        private static void CreateTables(StoreProvider Provider, string ConnectionString)
        {
            DataStore Store = new DataStore(Provider, ConnectionString, null);
            try
            {
                Store.CreateTables(SchemaVersion);
                // Flush is reached only when the table operation returned without throwing; on an
                // exception the finally block still closes the store and the exception goes on to
                // the caller.
                Store.Flush();
            }
            finally
            {
                Store.Close();
            }
        }

        private static void ClearTables(StoreProvider Provider, string ConnectionString)
        {
            DataStore Store = new DataStore(Provider, ConnectionString, null);
            try
            {
                Store.ClearTables();
                Store.Flush();
            }
            finally
            {
                Store.Close();
            }
        }
    }
}
