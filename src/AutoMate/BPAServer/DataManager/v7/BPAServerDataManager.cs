using System;
using System.Collections.Generic;
using AutoMate.Constructs.v7;
using ConstructType = AutoMate.Constructs.v10.ConstructType;

namespace AutoMate.BPAServer.DataManager.v7
{
    /// <summary>
    /// Reads the records of a version 7 store, which a migration uses as its source. Load the
    /// store with a Load…DataAdapter call first. Version 7 keeps each task's AML apart from the
    /// task, in the Steps table (GetSteps).
    /// </summary>
    public class BPAServerDataManager
    {
        private const string ConstructsNamespace = "AutoMate.Constructs.v7";

        private DataStore m_Store;

        /// <summary>
        /// The server type says who the data manager works for; the store is always opened
        /// directly.
        /// </summary>
        public BPAServerDataManager(ServerType theServerType)
        {
        }

        #region Loading

        public void LoadMySQLDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.MySql, ConnectionString);
        }

        public void LoadSQLDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.SqlServer, ConnectionString);
        }

        public void LoadODPDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.Oracle, ConnectionString);
        }

        public void LoadOleDbDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.OleDb, ConnectionString);
        }

        /// <summary>
        /// Opens a VistaDB store file, e.g. "Data Source=C:\Stores\bpa.vdb3".
        /// </summary>
        public void LoadVistaDbDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.VistaDb, ConnectionString);
        }

        private void Load(StoreProvider Provider, string ConnectionString)
        {
            if (m_Store != null)
                m_Store.Close();
            m_Store = null;
            m_Store = new DataStore(Provider, ConnectionString, ConstructsNamespace);
        }

        private DataStore Store
        {
            get
            {
                if (m_Store == null)
                    throw new InvalidOperationException("No datastore has been loaded.");
                return m_Store;
            }
        }

        /// <summary>
        /// Closes the store.
        /// </summary>
        public void UnloadDataAdapter()
        {
            Store.Close();
        }

        /// <summary>
        /// Commits what was written and closes the store.
        /// </summary>
        public void Flush()
        {
            Store.Flush();
        }

        #endregion

        #region Reading

        public ConstructCollection GetAllConstructs(ConstructType theConstructType)
        {
            return ToCollection(Store.ReadAll(theConstructType));
        }

        /// <summary>
        /// The records of the given kind that WhereClause (over the columns ID, ParentID, Name and,
        /// for permissions, ConstructID) selects; an empty clause selects all.
        /// </summary>
        public ConstructCollection GetConstructsWithWhereClause(ConstructType theConstructType, string WhereClause)
        {
            return ToCollection(Store.ReadWhere(theConstructType, WhereClause));
        }

        public ConstructCollection GetAllItemPermissions()
        {
            return GetAllConstructs(ConstructType.ItemPermissions);
        }

        public ConstructCollection GetAllSystemPermissions()
        {
            return GetAllConstructs(ConstructType.SystemPermissions);
        }

        /// <summary>
        /// The AML kept for the task with the given ID, or null.
        /// </summary>
        public string GetSteps(string TaskID)
        {
            return Store.ReadSteps(TaskID);
        }

        /// <summary>
        /// The store's system record. A bpasystem row that holds no record gives a new one with
        /// the row's ID and schema version. Throws when the store has no bpasystem row.
        /// </summary>
        public BPASystemConstruct GetBPASystemConstruct()
        {
            string SystemID;
            int SchemaVersion;
            BPASystemConstruct theSystem = (BPASystemConstruct)Store.ReadSystemRecord(out SystemID, out SchemaVersion);
            if (theSystem == null)
            {
                theSystem = new BPASystemConstruct();
                theSystem.ID = SystemID;
                theSystem.SchemaVersion = SchemaVersion;
            }
            return theSystem;
        }

        #endregion

        private static ConstructCollection ToCollection(List<object> Records)
        {
            ConstructCollection Collection = new ConstructCollection();
            Collection.AddRange(Records);
            return Collection;
        }
    }
}
