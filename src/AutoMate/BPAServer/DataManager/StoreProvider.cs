namespace AutoMate.BPAServer.DataManager
{
    /// <summary>
    /// The database client a store is reached through.
    /// </summary>
    public enum StoreProvider
    {
        /// <summary>MySQL or MariaDB through MySql.Data.</summary>
        MySql,
        /// <summary>SQL Server through System.Data.SqlClient.</summary>
        SqlServer,
        /// <summary>Oracle through Oracle.ManagedDataAccess.</summary>
        Oracle,
        /// <summary>Microsoft Access through System.Data.OleDb.</summary>
        OleDb,
        /// <summary>An embedded VistaDB file (version 7 stores only).</summary>
        VistaDb
    }
}
