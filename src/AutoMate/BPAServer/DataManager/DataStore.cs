/*
 * Keeps each record as serialized text in one column, next to key columns (ID, ParentID, Name and,
 * for some tables, ConstructID) copied from the record so that queries can select rows by them.
 * SqlDialect supplies quoting, column types and parameter markers for the chosen provider.
 * RecordSerializer turns records into text and, on reads, turns the text back into objects. Every
 * public member takes m_Lock. Each writing member first calls BeginWrite, which opens the shared
 * transaction if none is open, and NewCommand enlists every command in it. Flush commits it and
 * Close discards it, and both close the connection, after which any further call throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text;
using AutoMate.Constructs.v10;

namespace AutoMate.BPAServer.DataManager
{
    /// <summary>
    /// One open connection to a store laid out as StoreLayout describes, shared by the data
    /// managers of every version. Records go in and come out as objects; each column value is
    /// read from the record's public property of the same name (ID, ParentID, Name,
    /// ConstructID), the table from its Type. Writes run in one transaction that Flush commits.
    /// Calls may come from several threads; they take turns on the connection.
    /// </summary>
    public sealed class DataStore
    {
        /// <summary>
        /// Guards the connection and the transaction; every public member locks on it before
        /// touching either.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// Chosen once from the provider; used for quoting names, column types and parameter
        /// markers.
        /// </summary>
        private readonly SqlDialect m_Dialect;
        /// <summary>
        /// Used only for reading records back; writes go through the static
        /// RecordSerializer.Serialize.
        /// </summary>
        private readonly RecordSerializer m_Serializer;
        /// <summary>
        /// Null after Flush or Close, which makes OpenConnection throw on any later call.
        /// </summary>
        private DbConnection m_Connection;
        /// <summary>
        /// Null until the first write, then shared by every command until Flush or Close.
        /// </summary>
        private DbTransaction m_Transaction;

        /// <summary>
        /// Opens the store. ConstructsNamespace is where stored records' classes are looked up when
        /// they are read back; it may be null for a store that is only created or cleared.
        /// </summary>
        public DataStore(StoreProvider Provider, string ConnectionString, string ConstructsNamespace)
        {
            m_Dialect = SqlDialect.For(Provider);
            m_Serializer = new RecordSerializer(ConstructsNamespace);

            // If Open fails, the connection is disposed and the error rethrown. m_Connection is
            // assigned only after a successful open, so no unopened connection is kept.
            DbConnection Connection = CreateConnection(Provider, ConnectionString);
            try
            {
                Connection.Open();
            }
            catch
            {
                Connection.Dispose();
                throw;
            }
            m_Connection = Connection;
        }

        /// <summary>
        /// Returns an unopened connection for the provider; an unknown provider throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static DbConnection CreateConnection(StoreProvider Provider, string ConnectionString)
        {
            switch (Provider)
            {
                case StoreProvider.MySql:
                    return new MySql.Data.MySqlClient.MySqlConnection(ConnectionString);
                case StoreProvider.SqlServer:
                    return new System.Data.SqlClient.SqlConnection(ConnectionString);
                case StoreProvider.Oracle:
                    return new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString);
                case StoreProvider.OleDb:
                    return new System.Data.OleDb.OleDbConnection(ConnectionString);
                case StoreProvider.VistaDb:
                    return new VistaDB.Provider.VistaDBConnection(ConnectionString);
                default:
                    throw new ArgumentOutOfRangeException("Provider");
            }
        }

        #region Tables

        /// <summary>
        /// Creates whichever tables of the given schema version are missing (the Steps table only
        /// for version 7) and writes the bpasystem row if there is none.
        /// </summary>
        public void CreateTables(int SchemaVersion)
        {
            // This method never calls BeginWrite. Its statements run inside a transaction only if
            // an earlier write on this instance opened one.
            lock (m_Lock)
            {
                foreach (string Table in StoreLayout.RecordTables)
                {
                    StringBuilder Columns = new StringBuilder();
                    // Every record table has the ID as primary key, followed by ParentID, Name,
                    // ConstructID where the table has one, and the serialized record.
                    Columns.Append(Column(StoreLayout.IDColumn, m_Dialect.KeyType + " NOT NULL PRIMARY KEY"));
                    Columns.Append(", ").Append(Column(StoreLayout.ParentIDColumn, m_Dialect.KeyType));
                    Columns.Append(", ").Append(Column(StoreLayout.NameColumn, m_Dialect.NameType));
                    if (StoreLayout.HasConstructID(Table))
                        Columns.Append(", ").Append(Column(StoreLayout.ConstructIDColumn, m_Dialect.KeyType));
                    Columns.Append(", ").Append(Column(StoreLayout.RecordColumn, m_Dialect.LongTextType));
                    CreateTableIfMissing(Table, Columns.ToString());
                }

                CreateTableIfMissing(StoreLayout.SystemTable,
                    Column(StoreLayout.IDColumn, m_Dialect.KeyType + " NOT NULL PRIMARY KEY") + ", " +
                    Column(StoreLayout.SchemaVersionColumn, m_Dialect.IntegerType) + ", " +
                    Column(StoreLayout.RecordColumn, m_Dialect.LongTextType));

                // Only a version 7 store gets the Steps table, which maps a task ID to its AML.
                if (SchemaVersion == 7)
                {
                    CreateTableIfMissing(StoreLayout.StepsTable,
                        Column(StoreLayout.TaskIDColumn, m_Dialect.KeyType + " NOT NULL PRIMARY KEY") + ", " +
                        Column(StoreLayout.AmlColumn, m_Dialect.LongTextType));
                }

                using (DbCommand Command = NewCommand())
                {
                    Command.CommandText = "SELECT COUNT(*) FROM " + m_Dialect.Quote(StoreLayout.SystemTable);
                    // A row is inserted only when the system table is empty. Calling again with
                    // another SchemaVersion leaves the existing row and its version unchanged.
                    if (Convert.ToInt32(Command.ExecuteScalar()) == 0)
                    {
                        using (DbCommand Insert = NewCommand())
                        {
                            // The "B" format puts the GUID in braces, and ToUpper makes its hex
                            // digits upper case. The record column of this row is left null, so
                            // ReadSystemRecord returns no record for it.
                            string IDMarker = m_Dialect.AddParameter(Insert, Guid.NewGuid().ToString("B").ToUpper());
                            string VersionMarker = m_Dialect.AddParameter(Insert, SchemaVersion);
                            Insert.CommandText = "INSERT INTO " + m_Dialect.Quote(StoreLayout.SystemTable) +
                                " (" + m_Dialect.Quote(StoreLayout.IDColumn) + ", " + m_Dialect.Quote(StoreLayout.SchemaVersionColumn) +
                                ") VALUES (" + IDMarker + ", " + VersionMarker + ")";
                            Insert.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every row of every record table; the bpasystem row stays.
        /// </summary>
        public void ClearTables()
        {
            lock (m_Lock)
            {
                // The deletes join the write transaction and become permanent only at Flush; Close
                // discards them.
                BeginWrite();
                foreach (string Table in StoreLayout.RecordTables)
                {
                    // Only record tables are emptied; the system and Steps tables are left
                    // untouched.
                    Execute("DELETE FROM " + m_Dialect.Quote(Table));
                }
            }
        }

        private string Column(string Name, string Definition)
        {
            return m_Dialect.Quote(Name) + " " + Definition;
        }

        private void CreateTableIfMissing(string Table, string Columns)
        {
            if (!TableExists(Table))
                Execute("CREATE TABLE " + m_Dialect.Quote(Table) + " (" + Columns + ")");
        }

        private bool TableExists(string Table)
        {
            // Asking for no rows fails only when the table is not there, on every provider.
            try
            {
                // Any DbException is taken to mean the table is missing, and CreateTableIfMissing
                // then tries to create it.
                Execute("SELECT COUNT(*) FROM " + m_Dialect.Quote(Table) + " WHERE 1 = 0");
                return true;
            }
            catch (DbException)
            {
                return false;
            }
        }

        #endregion

        #region Records

        /// <summary>
        /// Adds a record to the table of its kind.
        /// </summary>
        public void Insert(object Record)
        {
            // The table is resolved before the lock is taken, so a record without a usable Type
            // throws before a transaction is begun.
            string Table = TableOf(Record);
            lock (m_Lock)
            {
                BeginWrite();
                InsertRow(Table, Record);
            }
        }

        /// <summary>
        /// Replaces the stored record with the same ID, or adds it when there is none.
        /// </summary>
        public void Save(object Record)
        {
            string Table = TableOf(Record);
            // The ID is read from the record's own property; it selects the row to replace.
            string ID = ReadString(Record, StoreLayout.IDColumn);
            lock (m_Lock)
            {
                BeginWrite();
                // The count and the update run under the same lock and transaction, so no other
                // call on this instance can slip in between.
                if (CountRows(Table, StoreLayout.IDColumn, ID) == 0)
                {
                    InsertRow(Table, Record);
                    return;
                }

                using (DbCommand Command = NewCommand())
                {
                    // Every column except the ID is rewritten, including the full serialized
                    // record.
                    StringBuilder Sql = new StringBuilder("UPDATE " + m_Dialect.Quote(Table) + " SET ");
                    Sql.Append(m_Dialect.Quote(StoreLayout.ParentIDColumn)).Append(" = ").Append(m_Dialect.AddParameter(Command, ReadString(Record, StoreLayout.ParentIDColumn)));
                    Sql.Append(", ").Append(m_Dialect.Quote(StoreLayout.NameColumn)).Append(" = ").Append(m_Dialect.AddParameter(Command, ReadString(Record, StoreLayout.NameColumn)));
                    if (StoreLayout.HasConstructID(Table))
                        Sql.Append(", ").Append(m_Dialect.Quote(StoreLayout.ConstructIDColumn)).Append(" = ").Append(m_Dialect.AddParameter(Command, ReadString(Record, StoreLayout.ConstructIDColumn)));
                    Sql.Append(", ").Append(m_Dialect.Quote(StoreLayout.RecordColumn)).Append(" = ").Append(m_Dialect.AddParameter(Command, RecordSerializer.Serialize(Record)));
                    Sql.Append(" WHERE ").Append(m_Dialect.Quote(StoreLayout.IDColumn)).Append(" = ").Append(m_Dialect.AddParameter(Command, ID));
                    Command.CommandText = Sql.ToString();
                    Command.ExecuteNonQuery();
                }
            }
        }

        public void Delete(ConstructType Type, string ID)
        {
            // Deleting an ID that is not stored affects no rows and raises no error.
            string Table = StoreLayout.TableFor(Type);
            lock (m_Lock)
            {
                BeginWrite();
                using (DbCommand Command = NewCommand())
                {
                    Command.CommandText = "DELETE FROM " + m_Dialect.Quote(Table) + " WHERE " + m_Dialect.Quote(StoreLayout.IDColumn) +
                        " = " + m_Dialect.AddParameter(Command, ID);
                    Command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The record of the given kind with the given ID, or null.
        /// </summary>
        public object ReadByID(ConstructType Type, string ID)
        {
            List<object> Found = ReadByColumn(Type, StoreLayout.IDColumn, ID, false);
            // ID is the primary key, so at most one record comes back.
            return Found.Count > 0 ? Found[0] : null;
        }

        public List<object> ReadAll(ConstructType Type)
        {
            return ReadWhere(Type, string.Empty);
        }

        /// <summary>
        /// The records of the given kind that the caller's WHERE clause (over the columns ID,
        /// ParentID, Name, ConstructID) selects; an empty clause selects all.
        /// </summary>
        public List<object> ReadWhere(ConstructType Type, string WhereClause)
        {
            lock (m_Lock)
            {
                using (DbCommand Command = NewCommand())
                {
                    Command.CommandText = SelectRecords(StoreLayout.TableFor(Type));
                    // The clause is appended as given, with no parameters. A null, empty or
                    // all-blank clause selects every row.
                    if (WhereClause != null && WhereClause.Trim().Length > 0)
                        Command.CommandText += " WHERE " + WhereClause;
                    return ReadRecords(Command);
                }
            }
        }

        public List<object> ReadByParentID(ConstructType Type, string ParentID)
        {
            return ReadByColumn(Type, StoreLayout.ParentIDColumn, ParentID, false);
        }

        /// <summary>
        /// The records that belong to the constructs whose ID matches OwnerPattern with LIKE
        /// ("%" matches all).
        /// </summary>
        public List<object> ReadByConstructID(ConstructType Type, string OwnerPattern)
        {
            // Goes through the same path as the exact lookups but compares with LIKE, so "%"
            // selects the records of all owners.
            return ReadByColumn(Type, StoreLayout.ConstructIDColumn, OwnerPattern, true);
        }

        private List<object> ReadByColumn(ConstructType Type, string ColumnName, string Value, bool Like)
        {
            lock (m_Lock)
            {
                using (DbCommand Command = NewCommand())
                {
                    // The value is always passed as a parameter; only the comparison operator
                    // differs between exact and LIKE lookups.
                    Command.CommandText = SelectRecords(StoreLayout.TableFor(Type)) + " WHERE " + m_Dialect.Quote(ColumnName) +
                        (Like ? " LIKE " : " = ") + m_Dialect.AddParameter(Command, Value);
                    return ReadRecords(Command);
                }
            }
        }

        private string SelectRecords(string Table)
        {
            return "SELECT " + m_Dialect.Quote(StoreLayout.RecordColumn) + " FROM " + m_Dialect.Quote(Table);
        }

        private List<object> ReadRecords(DbCommand Command)
        {
            // All rows are read and the reader is closed before any text is deserialized, so a
            // failure in deserializing is thrown with the reader already closed.
            List<string> Rows = new List<string>();
            using (DbDataReader Reader = Command.ExecuteReader())
            {
                while (Reader.Read())
                {
                    // Rows whose record column is null are skipped, so the list can be shorter
                    // than the number of matching rows.
                    if (!Reader.IsDBNull(0))
                        Rows.Add(Convert.ToString(Reader.GetValue(0)));
                }
            }

            List<object> Records = new List<object>();
            foreach (string Xml in Rows)
                Records.Add(m_Serializer.Deserialize(Xml));
            return Records;
        }

        private void InsertRow(string Table, object Record)
        {
            // Callers must already hold the lock and have called BeginWrite. The column names and
            // parameter markers are built in the same order so that each value lands in its
            // column.
            using (DbCommand Command = NewCommand())
            {
                bool HasConstructID = StoreLayout.HasConstructID(Table);
                StringBuilder Names = new StringBuilder();
                StringBuilder Values = new StringBuilder();

                Names.Append(m_Dialect.Quote(StoreLayout.IDColumn));
                Values.Append(m_Dialect.AddParameter(Command, ReadString(Record, StoreLayout.IDColumn)));
                Names.Append(", ").Append(m_Dialect.Quote(StoreLayout.ParentIDColumn));
                Values.Append(", ").Append(m_Dialect.AddParameter(Command, ReadString(Record, StoreLayout.ParentIDColumn)));
                Names.Append(", ").Append(m_Dialect.Quote(StoreLayout.NameColumn));
                Values.Append(", ").Append(m_Dialect.AddParameter(Command, ReadString(Record, StoreLayout.NameColumn)));
                if (HasConstructID)
                {
                    Names.Append(", ").Append(m_Dialect.Quote(StoreLayout.ConstructIDColumn));
                    Values.Append(", ").Append(m_Dialect.AddParameter(Command, ReadString(Record, StoreLayout.ConstructIDColumn)));
                }
                Names.Append(", ").Append(m_Dialect.Quote(StoreLayout.RecordColumn));
                Values.Append(", ").Append(m_Dialect.AddParameter(Command, RecordSerializer.Serialize(Record)));

                Command.CommandText = "INSERT INTO " + m_Dialect.Quote(Table) + " (" + Names + ") VALUES (" + Values + ")";
                Command.ExecuteNonQuery();
            }
        }

        private int CountRows(string Table, string ColumnName, string Value)
        {
            using (DbCommand Command = NewCommand())
            {
                Command.CommandText = "SELECT COUNT(*) FROM " + m_Dialect.Quote(Table) + " WHERE " + m_Dialect.Quote(ColumnName) +
                    " = " + m_Dialect.AddParameter(Command, Value);
                return Convert.ToInt32(Command.ExecuteScalar());
            }
        }

        /// <summary>
        /// The record's table comes from its Type property. For example, a record whose Type is a
        /// string, or that has no Type, throws ArgumentException.
        /// </summary>
        private static string TableOf(object Record)
        {
            if (Record == null)
                throw new ArgumentNullException("Record");
            object Type = ReadMember(Record, "Type");
            if (!(Type is ConstructType))
                throw new ArgumentException("A " + Record.GetType().Name + " has no ConstructType Type.", "Record");
            return StoreLayout.TableFor((ConstructType)Type);
        }

        /// <summary>
        /// A missing or null property stores NULL; any other value is stored as its ToString text.
        /// </summary>
        private static string ReadString(object Record, string PropertyName)
        {
            object Value = ReadMember(Record, PropertyName);
            return Value == null ? null : Value.ToString();
        }

        /// <summary>
        /// The value of the record's public property of that name (the most derived one), or null
        /// when it has none.
        /// </summary>
        private static object ReadMember(object Record, string PropertyName)
        {
            // Each type is searched on its own with DeclaredOnly, walking up from the most derived
            // type. A property hidden with "new" in a derived class is therefore the one read, and
            // GetProperty cannot raise an AmbiguousMatchException.
            for (Type RecordType = Record.GetType(); RecordType != null; RecordType = RecordType.BaseType)
            {
                PropertyInfo Property = RecordType.GetProperty(PropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                // Indexers share the name Item and need arguments, so they are skipped.
                if (Property != null && Property.GetIndexParameters().Length == 0)
                    return Property.GetValue(Record, null);
            }
            return null;
        }

        #endregion

        #region System row and steps

        /// <summary>
        /// Reads the bpasystem row: its ID and schema version, and the record stored with it, or
        /// null when the row holds none. Throws when the store has no such row.
        /// </summary>
        public object ReadSystemRecord(out string SystemID, out int SchemaVersion)
        {
            lock (m_Lock)
            {
                string Xml = null;
                using (DbCommand Command = NewCommand())
                {
                    Command.CommandText = "SELECT " + m_Dialect.Quote(StoreLayout.IDColumn) + ", " + m_Dialect.Quote(StoreLayout.SchemaVersionColumn) +
                        ", " + m_Dialect.Quote(StoreLayout.RecordColumn) + " FROM " + m_Dialect.Quote(StoreLayout.SystemTable);
                    using (DbDataReader Reader = Command.ExecuteReader())
                    {
                        // Only the first row is read; CreateTables adds a row only to an empty
                        // table.
                        if (!Reader.Read())
                            throw new InvalidOperationException("The store has no " + StoreLayout.SystemTable + " row.");
                        SystemID = Convert.ToString(Reader.GetValue(0));
                        // A null version column reads as 0.
                        SchemaVersion = Reader.IsDBNull(1) ? 0 : Convert.ToInt32(Reader.GetValue(1));
                        if (!Reader.IsDBNull(2))
                            Xml = Convert.ToString(Reader.GetValue(2));
                    }
                }
                // A null or empty record column yields null instead of a deserialization attempt.
                return string.IsNullOrEmpty(Xml) ? null : m_Serializer.Deserialize(Xml);
            }
        }

        /// <summary>
        /// The AML kept for a task in the Steps table of a version 7 store, or null.
        /// </summary>
        public string ReadSteps(string TaskID)
        {
            lock (m_Lock)
            {
                using (DbCommand Command = NewCommand())
                {
                    Command.CommandText = "SELECT " + m_Dialect.Quote(StoreLayout.AmlColumn) + " FROM " + m_Dialect.Quote(StoreLayout.StepsTable) +
                        " WHERE " + m_Dialect.Quote(StoreLayout.TaskIDColumn) + " = " + m_Dialect.AddParameter(Command, TaskID);
                    object Aml = Command.ExecuteScalar();
                    // ExecuteScalar gives null when no row matches and DBNull when the AML column
                    // is null; both become null.
                    return Aml == null || Aml is DBNull ? null : Convert.ToString(Aml);
                }
            }
        }

        /// <summary>
        /// Stores a task's AML in the Steps table of a version 7 store, replacing what was there.
        /// </summary>
        public void WriteSteps(string TaskID, string Aml)
        {
            lock (m_Lock)
            {
                // Delete then insert inside the write transaction, so a task with no earlier row
                // is stored the same way as one being replaced.
                BeginWrite();
                using (DbCommand Delete = NewCommand())
                {
                    Delete.CommandText = "DELETE FROM " + m_Dialect.Quote(StoreLayout.StepsTable) + " WHERE " +
                        m_Dialect.Quote(StoreLayout.TaskIDColumn) + " = " + m_Dialect.AddParameter(Delete, TaskID);
                    Delete.ExecuteNonQuery();
                }
                using (DbCommand Insert = NewCommand())
                {
                    string IDMarker = m_Dialect.AddParameter(Insert, TaskID);
                    string AmlMarker = m_Dialect.AddParameter(Insert, Aml);
                    Insert.CommandText = "INSERT INTO " + m_Dialect.Quote(StoreLayout.StepsTable) + " (" + m_Dialect.Quote(StoreLayout.TaskIDColumn) +
                        ", " + m_Dialect.Quote(StoreLayout.AmlColumn) + ") VALUES (" + IDMarker + ", " + AmlMarker + ")";
                    Insert.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Connection

        /// <summary>
        /// Commits what was written and closes the store.
        /// </summary>
        public void Flush()
        {
            lock (m_Lock)
            {
                // With no write since opening, there is nothing to commit, and Flush only closes.
                if (m_Transaction != null)
                {
                    m_Transaction.Commit();
                    m_Transaction.Dispose();
                    m_Transaction = null;
                }
                // The connection is closed even after a commit, so an instance serves one round of
                // work; later calls throw through OpenConnection.
                CloseConnection();
            }
        }

        /// <summary>
        /// Closes the store; anything written since the last Flush is rolled back.
        /// </summary>
        public void Close()
        {
            lock (m_Lock)
            {
                if (m_Transaction != null)
                {
                    // The open transaction is disposed without being committed.
                    m_Transaction.Dispose();
                    m_Transaction = null;
                }
                CloseConnection();
            }
        }

        private void CloseConnection()
        {
            if (m_Connection != null)
            {
                m_Connection.Dispose();
                m_Connection = null;
            }
        }

        /// <summary>
        /// Every command goes through this check, so a closed store fails with
        /// InvalidOperationException rather than a provider error.
        /// </summary>
        private DbConnection OpenConnection
        {
            get
            {
                if (m_Connection == null)
                    throw new InvalidOperationException("The store has been closed.");
                return m_Connection;
            }
        }

        private void BeginWrite()
        {
            // Only the first write opens the transaction; later writes reuse it until Flush or
            // Close.
            if (m_Transaction == null)
                m_Transaction = OpenConnection.BeginTransaction();
        }

        private DbCommand NewCommand()
        {
            DbCommand Command = OpenConnection.CreateCommand();
            // Enlisting every command, reads included, lets a read see rows written earlier in the
            // same transaction. Providers such as SqlClient also reject a command on a connection
            // with a pending transaction unless this property is set. Before the first write the
            // value is null.
            Command.Transaction = m_Transaction;
            return Command;
        }

        private void Execute(string Sql)
        {
            // Runs statements that return no rows; it is used for table creation, deletes and the
            // existence probe.
            using (DbCommand Command = NewCommand())
            {
                Command.CommandText = Sql;
                Command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
